using System;
using Visibility;

namespace ClickableControls
{
	/// <summary>
	/// A control that can be clicked, enabled and shown or hidden, as a control group drives it.
	/// </summary>
	public interface IClickable : IEnableVisible
	{
		event EventHandler Click;
	}
}
