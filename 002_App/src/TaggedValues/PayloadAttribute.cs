using System;

namespace TaggedValues
{
	/// <summary>One of a field's standard values.</summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
	public sealed class PayloadAttribute : Attribute
	{
		private readonly object payload;

		/// <summary>
		/// AllowMultiple lets a property carry several of these, one per standard value. The
		/// payload may be null.
		/// </summary>
		public PayloadAttribute(object payload)
		{
			this.payload = payload;
		}

		public object ReadPayload() => payload;
	}
}
