using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Common;
using Markup;


namespace SollaBex.Core
{
	/// <summary>
	/// Stores project tuning information
	/// </summary>
	[Guid("3E90B875-91A3-4281-A3EA-4F87F6D2EC7A")]
	public class ProjectInfo : GuidIdentified<ProjectInfo>
	{
		#region Customer

		/// <summary>
		/// Gets or sets the Customer's name
		/// </summary>
		public string Customer { get; set; }
		/// <summary>
		/// Gets or sets the Customer's license number
		/// </summary>
		public string CustomerLicenseNumber { get; set; }
		/// <summary>
		/// Gets or sets the Customer's phone number
		/// </summary>
		public string CustomerPhone { get; set; }

		#endregion

		#region Car

		/// <summary>
		/// Gets or sets the car brand
		/// </summary>
		public string CarBrand { get; set; }
		/// <summary>
		/// Gets or sets the car chassis
		/// </summary>
		public string CarChassis { get; set; }
		/// <summary>
		/// Gets or sets the car model
		/// </summary>
		public string CarModel { get; set; }
		/// <summary>
		/// Gets or sets the car model year
		/// </summary>
		public int CarModelYear { get; set; }
		/// <summary>
		/// Gets or sets the car gear box type
		/// </summary>
		public string CarGearbox { get; set; }
		/// <summary>
		/// Gets or sets the car VIN (Vehicle Identification Number)
		/// </summary>
		public string CarVIN { get; set; }
		#endregion

		#region Engine

		/// <summary>
		/// Gets or sets the engine name
		/// </summary>
		public string EngineName { get; set; }
		/// <summary>
		/// Gets or sets the engine type
		/// </summary>
		public string EngineType { get; set; }
		/// <summary>
		/// Gets or sets the engine displacement (cylinders volume)
		/// </summary>
		public float EngineDisplacement { get; set; }
		/// <summary>
		/// Gets or sets the engine power in HP
		/// </summary>
		public int EnginePower { get; set; }
		/// <summary>
		/// Gets or sets the engine torque in N
		/// </summary>
		public int EngineTorque { get; set; }
		/// <summary>
		/// Gets or sets the engine emission information (EURO3,EURO4...)
		/// </summary>
		public string EngineEmission { get; set; }

		#endregion

		#region ECU

		/// <summary>
		/// Gets or sets the ECU controller brand
		/// </summary>
		public string EcuBrand { get; set; }
		/// <summary>
		/// Gets or sets the ECU controller type name
		/// </summary>
		public string EcuType { get; set; }
		/// <summary>
		/// Gets or sets the ECU part number (hardware version)
		/// </summary>
		public string EcuPartNumber { get; set; }
		/// <summary>
		/// Gets or sets the ECU firmware number
		/// </summary>
		public string EcuFirmwareNumber {get;set;}
		/// <summary>
		/// Gets or sets ECU original software version number
		/// </summary>
		public string EcuSoftwareNumber { get; set; }
		/// <summary>
		/// Gets or sets the ECU processor type the firmware/OS is running on
		/// (Motorola 32-bit/Motorola 8-bit/etc)
		/// </summary>
		public string EcuProcessorType { get; set; }

		#endregion

		/// <summary>
		/// User defined fields
		/// </summary>
		public List<ProjectInfoUserDefinedField> UserDefined { get; set; }

		/// <summary>
		/// Constructor
		/// </summary>
		public ProjectInfo()
		{
			// Only the list is created here, so user-defined fields can be added straight away.
			// Every string property on a new instance stays null. The numeric ones, such as
			// CarModelYear, EngineDisplacement, EnginePower and EngineTorque, start at zero, so
			// zero also means "not entered".
			UserDefined = new List<ProjectInfoUserDefinedField>();
		}
	}

	/// <summary>
	/// Represents a custom project info field
	/// </summary>
	public class ProjectInfoUserDefinedField
	{
		/// <summary>
		/// Gets or sets the user defined field name
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the user defined field value
		/// </summary>
		public string Value { get; set; }
	}
}
