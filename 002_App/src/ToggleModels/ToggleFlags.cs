/*
 * Declares a serializable subclass of BaseFault that adds no members of its own.
 */
using System;
using System.Runtime.CompilerServices;

namespace ToggleModels
{
	[Serializable]
	public class ToggleFlags : FaultBase.BaseFault
	{
	}
}
