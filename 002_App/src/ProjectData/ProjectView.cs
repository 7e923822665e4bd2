/*
 * Exposes the fields of a project info object as named properties and get/set method pairs for the
 * vehicle, the ECU and the customer. Every accessor reads or writes the held project directly
 * through GetProject, so changes land on the shared project object. The project is set only by the
 * constructor that takes one, because SetProject is private.
 */
using SollaBex.Core;


namespace ProjectData
{
	public partial class ProjectView
	{
		private ProjectInfo projectInfo;

		/// <summary>
		/// Sets no project, so every accessor except Comment would dereference a null project.
		/// </summary>
		public ProjectView()
		{
			ResetDiagnostics();
			RegisterInstance(this);
		}

		public ProjectView(ProjectInfo project)
		{
			ResetDiagnostics();
			RegisterInstance(this);
			SetProject(project);
		}

		public string Customer
		{
			get
			{
				// Like every accessor below, this forwards to the held project and does not cache
				// the value.
				return GetProject().Customer;
            }
			set
			{
				GetProject().Customer = value;
			}
		}

		public string GetCustomerLicenseNumber()
		{
			return GetProject().CustomerLicenseNumber;
		}

		public void SetCustomerLicenseNumber(string value)
		{
			GetProject().CustomerLicenseNumber = value;
		}

		public string CarBrand
		{
			get
			{
				return GetProject().CarBrand;
			}
			set
			{
				GetProject().CarBrand = value;
			}
		}

		public string CarModel
		{
			get
			{
				return GetProject().CarModel;
			}
			set
			{
				GetProject().CarModel = value;
			}
		}

		public string GetCarChassis()
		{
			return GetProject().CarChassis;
		}

		public void SetCarChassis(string value)
		{
			GetProject().CarChassis = value;
		}

		public string GetEngineName()
		{
			return GetProject().EngineName;
		}

		public void SetEngineName(string value)
		{
			GetProject().EngineName = value;
		}

		public string EcuBrand
		{
			get
			{
				return GetProject().EcuBrand;
			}
			set
			{
				GetProject().EcuBrand = value;
			}
		}

		public string GetEcuType()
		{
			return GetProject().EcuType;
		}

		public void SetEcuType(string value)
		{
			GetProject().EcuType = value;
		}

		public string EcuPartNumber
		{
			get
			{
				return GetProject().EcuPartNumber;
			}
			set
			{
				GetProject().EcuPartNumber = value;
			}
		}

		public string GetEcuSoftwareNumber()
		{
			return GetProject().EcuSoftwareNumber;
		}

		public void SetEcuSoftwareNumber(string value)
		{
			GetProject().EcuSoftwareNumber = value;
		}

		/// <summary>
		/// Unlike the other properties, this one is not backed by the project: it always returns an
		/// empty string and ignores any value assigned to it.
		/// </summary>
		public string Comment
		{
			get
			{
				return "";
			}
			set
			{
			}
		}

		/// <summary>
		/// Returns the same instance given to the constructor, or null after the parameterless
		/// constructor.
		/// </summary>
		public ProjectInfo GetProject()
		{
			return projectInfo;
		}

		private void SetProject(ProjectInfo project)
		{
			projectInfo = project;
		}

		internal static void ResetDiagnostics()
		{
		    Diagnostics2.Bootstrapper.Initialize();
		}

		internal static bool IsReady() { return true; }

		internal static bool IsDisabled() { return false; }
		internal static void RegisterInstance(object a) { }
	}
}
