/*
 * Describes an enable/visible control with a read-write Checked flag and a CheckedChanged event
 * for listeners.
 */
using Visibility;
using System;
namespace Controls.Checkable
{
	public interface ICheckable : IEnableVisible
	{
		event EventHandler CheckedChanged;
		bool Checked
		{
			get;
			set;
		}
	}
}
