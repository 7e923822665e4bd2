using System;
using System.IO;
using App.Comparison;
using App.Renaming;
using AssistHost;
using ChildSources;
using DependencyInjection;
using Lifecycle;
using ParentRefs;
using Xunit;
using static Tests.MapTree.MapTreeProject;

namespace Tests.MapTree
{
	/// <summary>
	/// The editor's assists that the map dialogs use: the renaming assist (a taken map name is made
	/// unique) and the autocomplete list, held by the assist manager.
	/// </summary>
	[Collection("Options")]
	public class AssistTests
	{
		/// <summary>A name generator as an add-in would bind one: the name, "_", then "2".</summary>
		private sealed class SecondGenerator : NameGenerator
		{
			public string GetKey() => "_";
			public string Apply(string name) => "2";
			public string Decorate(string value) => value;
		}

		private static AssistManager Assists(object project, params ComponentHost[] assists)
		{
			var services = new ServiceLocator<object>(project);
			services.RegisterFactory(p => ((App.Graphing.ProjectModels.DocumentModel2)p).Maps);
			return new AssistManager(services, assists);
		}

		[Fact]
		public void ATakenMapNameIsMadeUniqueAndAFreeOneKept()
		{
			var model = Open();
			var assists = Assists(model, new NameMapper(new NameGenerator[] { new SecondGenerator() }, new PrefixNameComparer()));

			// The renaming assist's names come from the map tree when the assists are invoked.
			assists.InvokeAssists();
			var mapper = assists.GetAssist<NameMapper>();

			Assert.Equal("free_2", mapper.ResolveName("free"));
			Assert.Equal("other", mapper.ResolveName("other"));
		}

		[Fact]
		public void WithoutANameGeneratorATakenNameIsRefused()
		{
			var mapper = new NameMapper(new NameGenerator[0], new PrefixNameComparer());
			mapper.Init(Path.GetTempPath() + Guid.NewGuid().ToString("N") + Path.DirectorySeparatorChar);
			mapper.LoadNames(Open().Maps);

			Assert.Null(mapper.ResolveName("free"));
		}

		[Fact]
		public void TheAutocompleteListFindsNamesByTheirStartAndIsKeptOnRelease()
		{
			string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar;
			File.Delete(folder + "AI_list.dat");
			var store = new AutocompleteStore(new PrefixNameComparer());
			var assists = Assists(Open(), store);

			store.Add("resetconfirmation=");
			Assert.Equal(new[] { "resetconfirmation=", "resetpluginconfirm=" }, store.Search("reset"));
			assists.ReleaseAll();

			var reopened = new AutocompleteStore(new PrefixNameComparer());
			reopened.Init(folder);
			Assert.Contains("resetconfirmation=", reopened.GetNames());
			Assert.Equal(new[] { "resetconfirmation=", "resetpluginconfirm=" }, reopened.Search("reset"));
		}
	}
}
