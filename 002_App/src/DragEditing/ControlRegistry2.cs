/*
 * Registers draggable controls under their zoom key, at most one per key, and forwards their drag
 * edits: each edit stores the edited matrix in View and then raises Action with the sending
 * control.
 */
using System.Collections.Generic;
using App.Delegates;
using SyncedControlGroups;
using App.Graphing.Matrices;
using DragEditableViews;
using MapViewKeys;
using KeyedMapViews;
using Ui.EditEvents;

namespace DragEditing
{
    public class ControlRegistry2 : ControlListBase<DraggableControl>
    {
        private Dictionary<ControlKey, DraggableControl> controls;

        public event SenderEventHandler<DraggableControl> Action;

        public MatrixWrapper View { get; private set; }

        public ControlRegistry2()
        {
            controls = new Dictionary<ControlKey, DraggableControl>();
        }

        public void AddControl(DraggableControl item)
        {
            // Items must implement IZoomable or the cast throws; a second item with a key already
            // taken is ignored without being subscribed.
            if (controls.ContainsKey(((IZoomable)item).Type))
                return;

            controls.Add(((IZoomable)item).Type, item);

            item.DragEdit += new DragEditHandler(OnDragEdit);
        }

        private void OnDragEdit(object sender, MatrixWrapper e)
        {
            View = e;

            if (Action == null)
                return;

            // A sender that is not a DraggableControl reaches Action as null.
            Action(sender as DraggableControl);
        }

        public void RemoveControl(DraggableControl item)
        {
            item.DragEdit -= new DragEditHandler(OnDragEdit);

            controls.Remove(((IZoomable)item).Type);
        }
    }
}
