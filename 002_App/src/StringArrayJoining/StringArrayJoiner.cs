using System;
using FaultBase;

namespace StringArrayJoining
{
	[Serializable]
	public class StringArrayJoiner : BaseFault
	{
		internal static object ConcatArray(object a)
		{
			// Null elements count as empty; a null array throws ArgumentNullException.
			return string.Concat((string[])a);
		}
	}
}
