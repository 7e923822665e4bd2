using System;

namespace FixedWidthFormat
{
	/// <summary>
	/// A field's value has a type the fixed-width layout cannot pad.
	/// </summary>
	public class InvalidValueTypeException : FaultBase.BaseFault
	{
		public InvalidValueTypeException(string text, Type valueType) : base(text)
		{
		}
	}

	/// <summary>
	/// A field's value could not be written as text; the inner exception says why.
	/// </summary>
	public class ValueFormatException : FaultBase.BaseFault
	{
		public ValueFormatException(string fieldName, object value, Exception inner) : base(fieldName, inner)
		{
		}
	}

	/// <summary>
	/// A field's text could not be read as its value; the inner exception says why.
	/// </summary>
	public class ValueParseException : FaultBase.BaseFault
	{
		public ValueParseException(string fieldName, string text, Exception inner) : base(fieldName, inner)
		{
		}
	}
}
