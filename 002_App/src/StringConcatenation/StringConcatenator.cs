/*
 * A serializable BaseFault subclass whose only member concatenates three strings.
 */
using System;
using FaultBase;

namespace StringConcatenation
{
	[Serializable]
	public class StringConcatenator : BaseFault
	{
		internal static object ConcatThree(object a, object b, object c)
		{
			return string.Concat((string)a, (string)b, (string)c);
		}
	}
}
