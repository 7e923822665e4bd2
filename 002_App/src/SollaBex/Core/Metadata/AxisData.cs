using System.Xml.Serialization;


namespace SollaBex.Core.Metadata
{
	/// <summary>
	/// Store axis information
	/// </summary>
	public class AxisData
	{
		private int _memsize;
		/// <summary>
		/// A new axis is not marked as a source dump until IsSourceDump is set explicitly.
		/// </summary>
		private bool _inDump = false;
		private DataFormat _format;
		private string _units;


		/// <summary>
		/// Size in bytes of the axis
		/// </summary>
		public int Size 
		{
			get { return _memsize; }
			set { _memsize = value; }
		}

		/// <summary>
		/// Gets or sets whether this is a source dump
		/// </summary>
		public bool IsSourceDump
		{
			get { return _inDump; }
			set { _inDump = value; }
		}

		/// <summary>
		/// Number of columns
		/// </summary>
		public int Columns { get; set; }

		/// <summary>
		/// Address of a table in a ROM file
		/// </summary>
		public int Address { get; set; }

		/// <summary>
		/// Axis descriptive name
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Encoding method for the axis
		/// </summary>
		public DataFormat Format
		{
			get {
				return _format;
			}
			set {
				_format = value;
            }
		}

		/// <summary>
		/// Units for the axis
		/// </summary>
		public string Units
		{
			get { return _units; }
			set { _units = value; }
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public AxisData()
		{
			// Name and Units start as empty strings rather than null, and Format gets its own
			// instance. Code reading a default-constructed axis can then use these members without
			// null checks.
			Name = "";
			Format = new DataFormat();
			Units = "";
		}

		/// <summary>
		/// Constructs and clones an axis
		/// </summary>
		/// <param name="other"></param>
		public AxisData(AxisData other)
		{
			Name = other.Name;
			Units = other.Units;
			Columns = other.Columns;
			Address = other.Address;
			IsSourceDump = other.IsSourceDump;
			// Format is rebuilt through its copy constructor, so editing the clone's format leaves
			// the source axis untouched. The strings are shared, which is harmless because strings
			// are immutable.
			Format = new DataFormat(other.Format);
			Size = other.Size;
		}
	}
}
