using Ui.EditEvents;

namespace DragEditableViews
{
	/// <summary>
	/// A map view whose values can be edited by dragging; DragEdit hands on the edited matrix.
	/// </summary>
	public interface DraggableControl
	{
		event DragEditHandler DragEdit;
	}
}
