/*
 * Keeps a set of controls, at most one per key taken from their IZoomable Type, and keeps their
 * address offsets equal. Adding a control subscribes to its OffsetChanged event. When any
 * registered control reports a change, its offset is copied to every other control and Action is
 * then raised with that control. Removing a control unsubscribes it and drops its key.
 */
using System;
using System.Collections.Generic;
using App.Delegates;
using MapViewKeys;
using KeyedMapViews;
using SyncedControlGroups;
using Mapping.Offsets;
namespace ControlRegistry
{
    public class ControlCollection : ControlListBase<Control2>
    {
        private readonly Dictionary<ControlKey, Control2> _index;

        public event SenderEventHandler<Control2> Action;

        private bool MoveChanging { get; set; }

        public ControlCollection()
        {
            _index = new Dictionary<ControlKey, Control2>();
        }

        public int AddressOffset
        {
            // Reads the control registered under ControlKey.Name; with no such control the
            // dictionary throws KeyNotFoundException.
            get => _index[ControlKey.Name].AddressOffset;
            set
            {
                foreach (var item in _index.Values)
                {
                    if (item.AddressOffset == value)
                    {
                        continue;
                    }

                    item.AddressOffset = value;
                }
            }
        }

        public void AddControl(Control2 control)
        {
            // A second control with a key that is already registered is ignored and not
            // subscribed.
            if (_index.ContainsKey(((IZoomable)control).Type))
            {
                return;
            }

            _index.Add(((IZoomable)control).Type, control);
            control.OffsetChanged += OnControlOnAction;
        }

        private void OnControlOnAction(object sender, EventArgs eventArgs)
        {
            // Guards re-entry: if copying an offset raises OffsetChanged again, the nested call
            // returns at once instead of propagating.
            if (MoveChanging)
            {
                return;
            }

            MoveChanging = true;

            var offset = (sender as Control2).AddressOffset;

            foreach (var bytemapHeaderControl in _index.Values)
            {
                if (bytemapHeaderControl.AddressOffset == offset)
                {
                    continue;
                }

                bytemapHeaderControl.AddressOffset = offset;
            }

            MoveChanging = false;

            // Raised once, after all offsets match.
            if (Action != null)
            {
                Action(sender as Control2);
            }
        }

        public void RemoveControl(Control2 control)
        {
            control.OffsetChanged -= OnControlOnAction;
            _index.Remove(((IZoomable)control).Type);
        }
    }
}
