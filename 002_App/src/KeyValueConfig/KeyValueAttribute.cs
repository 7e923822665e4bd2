using System;

namespace KeyValueConfig
{
	/// <summary>One entry of a field's lookup list: the text a record holds (key) for a value
	/// written as the property would parse it.</summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
	public sealed class KeyValueAttribute : Attribute
	{
		private readonly string key;
		private readonly string value;

		public KeyValueAttribute(string key, string value)
		{
			this.key = key;
			this.value = value;
		}

		public string ReadKey() => key;

		public string ReadValue() => value;
	}
}
