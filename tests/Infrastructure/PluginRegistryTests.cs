using System;
using System.IO;
using FilePlugin = Domain.Entities.IPlugin;
using FileBuffers;
using PluginHost;
using Xunit;

namespace Tests.Infrastructure
{
	/// <summary>A plugin for files that start with 0x55, found by PluginRegistryTests in a copy of this assembly.</summary>
	public class MarkedFilePlugin : FilePlugin
	{
		public int Id => 1;

		public string Name => "marked";

		public bool Accepts(BufferedFile file) => file.GetSize() > 0 && file[0] == 0x55;

		public Geometry4.Dimensions Describe(BufferedFile file) => throw new NotSupportedException();

		public bool IsVisibleTo(BufferedFile file) => true;
	}

	public class PluginRegistryTests
	{
		[Fact]
		public void PluginsComeFromThePluginFolderAndTheFirstThatAcceptsAFileIsChosen()
		{
			// The plugins lie beside the program, which is started from another folder.
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(folder);
			string previous = Environment.CurrentDirectory;
			string plugins = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "plugins");
			Directory.CreateDirectory(plugins);
			File.Copy(typeof(MarkedFilePlugin).Assembly.Location, Path.Combine(plugins, "Marked.dll"));
			try
			{
				Environment.CurrentDirectory = folder;
				var registry = new PluginRegistry();
				registry.LoadPlugins();

				FilePlugin chosen = registry.FindAcceptingPlugin(new BufferedFile(new App.Dumps.DumpBuffer(new byte[] { 0x55, 1 })));

				Assert.Single(registry.GetPlugins());
				Assert.Equal(typeof(MarkedFilePlugin).FullName, chosen.GetType().FullName);
				Assert.Null(registry.FindAcceptingPlugin(new BufferedFile(new App.Dumps.DumpBuffer(new byte[] { 0x54 }))));
			}
			finally
			{
				Environment.CurrentDirectory = previous;
				Directory.Delete(plugins, true);
				Directory.Delete(folder, true);
			}
		}
	}
}
