using System;
using FaultBase;

namespace StringArrayJoining
{
	[Serializable]
	public class StringArrayJoiner : BaseFault
	{
		// The conversion fault: the type (or step) that failed and the value it failed on.
		public StringArrayJoiner(string target, string value) : base((string)ConcatArray(new[] { target, ": ", value }))
		{
		}

		internal static object ConcatArray(object a)
		{
			// Null elements count as empty; a null array throws ArgumentNullException.
			return string.Concat((string[])a);
		}
	}
}
