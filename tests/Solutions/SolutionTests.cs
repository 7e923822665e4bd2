using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Docking.Handles;
using Platform;
using ProjectInfos;
using SollaBex.Core;
using SollaBex.HttpApi.Paid;
using SolutionPicker;
using Tests.Documents;
using Tests.HttpApi;
using Xunit;

namespace Tests.Solutions
{
	/// <summary>
	/// The solutions catalog of an open project (Docking.Handles.SolutionCatalog) against the
	/// stand-in server: the solutions stored there for the project's car and ECU, and applying one
	/// as a server task, which the licence check lets through only with a package of the solution's
	/// service. The server's service 2 is in its package 2 only.
	/// </summary>
	[Collection("Projects in git")]
	public class SolutionTests
	{
		static byte[] NewDump()
		{
			var dump = new byte[64 * 1024];
			new Random(Guid.NewGuid().GetHashCode()).NextBytes(dump);
			return dump;
		}

		static ProjectInfo Info(string carBrand, string ecuBrand, string ecuType, string softwareNumber) =>
			new ProjectInfo { CarBrand = carBrand, CarModel = "Model", EcuBrand = ecuBrand, EcuType = ecuType, EcuSoftwareNumber = softwareNumber };

		/// <summary>A solution stored on the server as the admin's menu stores one (solutions/create).</summary>
		internal static Task<SolutionDto> CreateSolutionAsync(ServerProject project, string title, int? serviceId, string hash, ProjectInfo info = null) =>
			project.Gateway.Client.SendAsync(new CreateSolutionRequestDto(new SolutionDto(hash, serviceId,
				ProjectInfo2.Serialize(info ?? Info("none", "none", "none", "none")), SolutionType.Maps, title, "stand-in solution")));

		/// <summary>The open project's car and ECU, set as the project information dialog sets them.</summary>
		static void SetCar(ServerProject project, ProjectInfo car)
		{
			var info = project.Session.GetPresenter().Project.GetProjectView().GetProject();
			project.Session.ExecuteAction(() =>
			{
				info.CarBrand = car.CarBrand;
				info.EcuBrand = car.EcuBrand;
				info.EcuType = car.EcuType;
				info.EcuSoftwareNumber = car.EcuSoftwareNumber;
			}, "car");
		}

		[Fact]
		public void SolutionsForTheProjectAreThoseOfItsCarAndEcu() => ServerProject.Run(async () =>
		{
			var project = await ServerProject.OpenAsync(NewDump());
			try
			{
				string brand = "Brand " + Guid.NewGuid().ToString("N");
				SetCar(project, Info(brand, "Bosch", "ME7.5", "1037-1"));
				await CreateSolutionAsync(project, "same car and ECU", 2, "h", Info(brand.ToUpper(), "BOSCH", "me7.5", "1037-1"));
				await CreateSolutionAsync(project, "other software number", 2, "h", Info(brand, "Bosch", "ME7.5", "1037-2"));
				await CreateSolutionAsync(project, "other ECU type", 2, "h", Info(brand, "Bosch", "ME7.1", "1037-1"));
				await CreateSolutionAsync(project, "other ECU brand", 2, "h", Info(brand, "Siemens", "ME7.5", "1037-1"));
				await CreateSolutionAsync(project, "other car", 2, "h", Info(brand + "x", "Bosch", "ME7.5", "1037-1"));
				await CreateSolutionAsync(project, "no ECU type", 2, "h", Info(brand, "Bosch", null, "1037-1"));

				var solutions = await new SolutionCatalog(project.Service).GetSolutionsAsync();

				Assert.Equal(new[] { "same car and ECU" }, solutions.Select(s => s.Title));
			}
			finally
			{
				project.Delete();
			}
		});

		/// <summary>Picks the first row of the solution picker and confirms it.</summary>
		static void PickFirst(Form form)
		{
			var picker = Assert.IsType<SolutionPickerForm>(form);
			((ModuleListViewBase)picker.Controls.Find("solutionListView", true).Single()).SelectedIndex = 0;
			((Button)picker.Controls.Find("okButton", true).Single()).PerformClick();
		}

		[Fact]
		public void PaidSolutionIsRefusedWithoutItsPackageAndRunsAsATaskWithIt() => ServerProject.Run(async () =>
		{
			var project = await ServerProject.OpenAsync(NewDump());
			try
			{
				// A user who passed the start: subscribed (package 1), without package 2.
				StandInBackEnd.Server.GrantPackage(project.Login, 1);
				await project.Service.Packages.LoadPackagesAsync();
				var catalog = new SolutionCatalog(project.Service);
				Assert.False(await catalog.LoadAsync());
				var solution = await CreateSolutionAsync(project, "paid", 2, project.Session.ComputeProjectHash());
				Assert.True(await catalog.LoadAsync());
				string before = project.Branch("Projects.fossil");

				var shown = new List<string>();
				await Run(catalog, form =>
				{
					if (form is SolutionPickerForm)
					{
						PickFirst(form);
						return;
					}
					shown.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
					form.DialogResult = DialogResult.OK;
				});

				Assert.Equal(new[] { "S47946S48046SolutionsS48150" }, shown);
				Assert.Equal(before, project.Branch("Projects.fossil"));
				Assert.Null(project.Branch("Projects.result"));

				StandInBackEnd.Server.GrantPackage(project.Login, 2);
				await project.Service.Packages.LoadPackagesAsync();
				await Run(catalog, PickFirst);

				Assert.Equal("Document task 105c7279-f300-422a-aee5-1947e9a08b32", project.Message("Projects.fossil"));
				Assert.Equal(project.Branch("Projects.result"), project.Branch("Projects.fossil"));
			}
			finally
			{
				project.Delete();
			}
		});

		/// <summary>The catalog's apply (the main window's solutions command), its windows handed to the user's part.</summary>
		static async Task Run(SolutionCatalog catalog, Action<Form> user)
		{
			ServerProject.User = user;
			await catalog.RequestData();
			ServerProject.User = null;
		}
	}
}
