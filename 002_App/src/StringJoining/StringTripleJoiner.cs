using System;
using FaultBase;

namespace StringJoining
{
	[Serializable]
	public class StringTripleJoiner : BaseFault
	{
		internal static object ConcatThree(object a, object b, object c)
		{
			// Null arguments are treated as empty strings by string.Concat.
			return string.Concat((string)a, (string)b, (string)c);
		}
	}
}
