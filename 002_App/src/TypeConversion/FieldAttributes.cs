using System;
using System.Globalization;

namespace TypeConversion
{
	/// <summary>Makes a property a fixed-width field: its index in the record and its width.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class FieldAttribute : Attribute
	{
		private readonly int index;
		private readonly int length;

		public FieldAttribute(int index, int length)
		{
			this.index = index;
			this.length = length;
		}

		public int ReadIndex() => index;

		public int ReadOffset() => length;
	}

	/// <summary>How a field's text is read and written: culture, number format, date pattern,
	/// and whether the field is required.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class FormatAttribute : Attribute
	{
		/// <summary>A culture name; the invariant culture when not set.</summary>
		public string Culture { get; set; }

		/// <summary>The number format of a double or decimal field.</summary>
		public string Label { get; set; }

		/// <summary>The date pattern of a DateTime field; the culture's short date pattern when not set.</summary>
		public string ShortDatePattern { get; set; }

		public bool Enabled { get; set; } = true;

		public CultureInfo ReadCulture() => Culture == null ? CultureInfo.InvariantCulture : CultureInfo.GetCultureInfo(Culture);

		public string ReadLabel() => Label;

		public string ReadShortDatePattern() => ShortDatePattern ?? ReadCulture().DateTimeFormat.ShortDatePattern;

		public bool ReadEnabled() => Enabled;
	}

	/// <summary>A field's type has no converter (only string, int, double, decimal and DateTime have).</summary>
	public class UnsupportedTypeException : FaultBase.BaseFault
	{
		public UnsupportedTypeException(Type type) : base(type.FullName)
		{
		}
	}
}
