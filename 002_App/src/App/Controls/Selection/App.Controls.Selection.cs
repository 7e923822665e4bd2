/*
 * Keeps one renderable control per type key and keeps their selections in step. AddControl
 * registers a control and subscribes to its SelectionChanged. When any registered control reports
 * a change, the new selection is pushed to the other controls and Action is raised with the
 * sender. RemoveControl undoes both steps.
 */
namespace App.Controls.Selection
{
    using System;
    using System.Collections.Generic;
    using App.Delegates;
    using App.Graphing.Selections;
    using MapViewKeys;
    using Events.Picking;
    using global::Selection;
    using KeyedMapViews;
    using SyncedControlGroups;

    public class ControlRegistry2 : ControlListBase<IRenderable>
    {
        /// <summary>
        /// Keyed by the control's IZoomable Type, so every control must implement IZoomable or the
        /// cast throws InvalidCastException.
        /// </summary>
        private Dictionary<ControlKey, IRenderable> controls;

        /// <summary>
        /// Set while a change is being propagated, so changes raised during that propagation are
        /// ignored instead of recursing.
        /// </summary>
        private bool isUpdating;

        public ControlRegistry2()
        {
            this.controls = new Dictionary<ControlKey, IRenderable>();
        }

        public event SenderEventHandler<IRenderable> Action;

        private bool IsUpdating
        {
            get
            {
                return this.isUpdating;
            }
            set
            {
                this.isUpdating = value;
            }
        }

        public PointCollection GetCurrentSelection()
        {
            // Throws KeyNotFoundException unless a control is registered under the default key.
            return this.controls[default(ControlKey)].Selection;
        }

        public void ApplySelectionToAll(PointCollection selection)
        {
            foreach (IRenderable control in this.controls.Values)
            {
                control.Selection = selection;
            }
        }

        public void AddControl(IRenderable control)
        {
            // A later control with an already registered type is ignored and never subscribed.
            if (this.controls.ContainsKey(((IZoomable)control).Type))
            {
                return;
            }
            this.controls.Add(((IZoomable)control).Type, control);
            control.SelectionChanged += new InvokeCallback(this.OnSelectionChanged);
        }

        private void OnSelectionChanged(object sender, PointCollection selection)
        {
            if (this.IsUpdating)
            {
                return;
            }
            this.IsUpdating = true;
            foreach (IRenderable control in this.controls.Values)
            {
                // Skips controls that already hold this same collection instance.
                if (!ReferenceEquals(control.Selection, selection))
                {
                    control.Selection = selection;
                }
            }
            this.IsUpdating = false;
            SenderEventHandler<IRenderable> handler = this.Action;
            if (handler != null)
            {
                // Receives null when the sender is not an IRenderable.
                handler(sender as IRenderable);
            }
        }

        public void RemoveControl(IRenderable control)
        {
            // A new delegate still unsubscribes, since delegates compare by target and method.
            control.SelectionChanged -= new InvokeCallback(this.OnSelectionChanged);
            this.controls.Remove(((IZoomable)control).Type);
        }
    }
}
