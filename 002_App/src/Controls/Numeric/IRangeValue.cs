/*
 * Describes an enable/visible control holding a 64-bit CurrentValue, with a ValueChanged event for
 * listeners.
 */
using Visibility;
using System;
namespace Controls.Numeric
{
	public interface IRangeValue : IEnableVisible
	{
		event EventHandler ValueChanged;
		long CurrentValue
		{
			get;
			set;
		}
	}
}
