using System;
using FaultBase;

namespace StringJoining
{
	[Serializable]
	public class StringTripleJoiner : BaseFault
	{
		// Thrown with the name of a command-line option that matches no setting.
		public StringTripleJoiner(string name) : base(name)
		{
		}

		internal static object ConcatThree(object a, object b, object c)
		{
			// Null arguments are treated as empty strings by string.Concat.
			return string.Concat((string)a, (string)b, (string)c);
		}
	}
}
