/*
 * Declares a serializable subclass of BaseFault that adds no members of its own.
 */
using System;
using System.Runtime.CompilerServices;

namespace FlagModels
{
	[Serializable]
	public class ConstantFlags : FaultBase.BaseFault
	{
	}
}
