/*
 * RelaySwitch keeps one mode value in step with five check groups: four position groups (opened,
 * closed, automatic, energized) and a released group that modifies the position. The mode can be
 * set in code through ApplyMode, which also checks the matching groups. It also changes when a
 * group raises its Action, and the handler then calls the matching Select method. Each Select
 * method works out the mode from the position and the released state, clears the other positions,
 * enables or disables released, and raises ObjectChanged. The constructor creates the groups and
 * wires their handlers before any of this can run.
 */
using System;
using System.Runtime.CompilerServices;
using ControlGroups;
using Controls.Checkable;

namespace Automation.Switching
{
    public class RelaySwitch : Controllers.IController<CacheMode.DataTypeKind>
    {
        /// <summary>
        /// Current mode, returned by Controlled. AttachTo, ApplyMode, every Select method and the
        /// released handler all write it.
        /// </summary>
        private CacheMode.DataTypeKind mode;
        /// <summary>
        /// Holds the ObjectChanged subscribers. It is null when nobody has subscribed, so each
        /// raise checks it first and passes this and null arguments.
        /// </summary>
        private EventHandler stateChanged;
        /// <summary>
        /// Read and written only by the Enabled property in the code shown.
        /// </summary>
        private bool enabled;
        /// <summary>
        /// The four position groups act as one choice: each Select method unchecks the other three.
        /// </summary>
        private CheckGroup opened;
        private CheckGroup closed;
        private CheckGroup automatic;
        private CheckGroup energized;
        /// <summary>
        /// Released combines with closed, automatic or energized to give the Released modes. It is
        /// disabled while opened is selected.
        /// </summary>
        private CheckGroup released;

        public bool Enabled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.enabled; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.enabled = value; }
        }

        /// <summary>
        /// Stores the mode only. Unlike ApplyMode, it leaves the groups alone and raises no event,
        /// so the groups can disagree with Controlled until ApplyMode runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AttachTo(CacheMode.DataTypeKind value)
        {
            this.mode = value;
        }

        public CacheMode.DataTypeKind Controlled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.mode; }
        }

        /// <summary>
        /// The writers are private, so only the constructor replaces a group. Callers always get
        /// the instances whose Action handlers were attached there.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CheckGroup ReadOpened()
        {
            return this.opened;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteOpened(CheckGroup value)
        {
            this.opened = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CheckGroup ReadClosed()
        {
            return this.closed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteClosed(CheckGroup value)
        {
            this.closed = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CheckGroup ReadAutomatic()
        {
            return this.automatic;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteAutomatic(CheckGroup value)
        {
            this.automatic = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CheckGroup ReadEnergized()
        {
            return this.energized;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteEnergized(CheckGroup value)
        {
            this.energized = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CheckGroup ReadReleased()
        {
            return this.released;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteReleased(CheckGroup value)
        {
            this.released = value;
        }

        /// <summary>
        /// For the paired cases, released is set before the Select call because Select reads
        /// released to choose the mode. For example, ClosedReleased checks released, then
        /// SelectClosed sees it checked and stores ClosedReleased. The Select call overwrites the
        /// assignment above. That assignment only decides the result for a value with no case: the
        /// groups are then untouched and no event is raised.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ApplyMode(CacheMode.DataTypeKind value)
        {
            this.mode = value;
            switch (value)
            {
                // Opened has no released variant. Released keeps its checked state here and is
                // only disabled by SelectOpened.
                case CacheMode.DataTypeKind.Opened:
                    this.SelectOpened(true);
                    break;
                case CacheMode.DataTypeKind.ClosedReleased:
                    this.ReadReleased().SetChecked(true);
                    this.SelectClosed(true);
                    break;
                case CacheMode.DataTypeKind.Closed:
                    this.ReadReleased().SetChecked(false);
                    this.SelectClosed(true);
                    break;
                case CacheMode.DataTypeKind.AutomaticReleased:
                    this.ReadReleased().SetChecked(true);
                    this.SelectAutomatic(true);
                    break;
                case CacheMode.DataTypeKind.Automatic:
                    this.ReadReleased().SetChecked(false);
                    this.SelectAutomatic(true);
                    break;
                case CacheMode.DataTypeKind.EnergizedReleased:
                    this.ReadReleased().SetChecked(true);
                    this.SelectEnergized(true);
                    break;
                case CacheMode.DataTypeKind.Energized:
                    this.ReadReleased().SetChecked(false);
                    this.SelectEnergized(true);
                    break;
            }
        }

        /// <summary>
        /// Each group is created before its handler is attached, so each Read call returns the
        /// group just written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RelaySwitch()
        {
            this.WriteOpened(new CheckGroup());
            this.ReadOpened().Action += this.OnOpenedAction;
            this.WriteClosed(new CheckGroup());
            this.ReadClosed().Action += this.OnClosedAction;
            this.WriteAutomatic(new CheckGroup());
            this.ReadAutomatic().Action += this.OnAutomaticAction;
            this.WriteEnergized(new CheckGroup());
            this.ReadEnergized().Action += this.OnEnergizedAction;
            this.WriteReleased(new CheckGroup());
            this.ReadReleased().Action += this.OnReleasedAction;
        }

        /// <summary>
        /// Unlike the position handlers, this runs whether released was checked or unchecked. The
        /// mode is recomputed by the helper from the current mode and the new checked state. No
        /// group changes, and the event is raised.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnReleasedAction(ICheckable item)
        {
            this.mode = Utilities.ObjectExtensions.ResolveParseMode(this.mode, item.Checked);
            if (this.stateChanged != null)
            {
                this.stateChanged(this, null);
            }
        }

        /// <summary>
        /// Only a newly checked state counts, so an uncheck notification never selects energized.
        /// The handler passes false because the action has already checked this group.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnEnergizedAction(ICheckable item)
        {
            if (item.Checked)
            {
                this.SelectEnergized(false);
            }
        }

        /// <summary>
        /// Picks EnergizedReleased when released is checked and Energized otherwise. It clears the
        /// other positions and enables released, because release applies to this position. Any
        /// ObjectChanged subscribers are notified once at the end.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectEnergized(bool check)
        {
            if (this.ReadReleased().IsChecked())
            {
                this.mode = CacheMode.DataTypeKind.EnergizedReleased;
            }
            else
            {
                this.mode = CacheMode.DataTypeKind.Energized;
            }
            this.ReadOpened().SetChecked(false);
            if (check)
            {
                this.ReadEnergized().SetChecked(true);
            }
            this.ReadClosed().SetChecked(false);
            this.ReadAutomatic().SetChecked(false);
            this.ReadReleased().SetEnabled(true);
            if (this.stateChanged != null)
            {
                this.stateChanged(this, null);
            }
        }

        /// <summary>
        /// Same pattern as the energized handler: act only on a check, and do not re-check the
        /// group.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnAutomaticAction(ICheckable item)
        {
            if (item.Checked)
            {
                this.SelectAutomatic(false);
            }
        }

        /// <summary>
        /// For example, with released unchecked the mode becomes Automatic. Opened, closed and
        /// energized are cleared and released is enabled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectAutomatic(bool check)
        {
            if (this.ReadReleased().IsChecked())
            {
                this.mode = CacheMode.DataTypeKind.AutomaticReleased;
            }
            else
            {
                this.mode = CacheMode.DataTypeKind.Automatic;
            }
            if (check)
            {
                this.ReadAutomatic().SetChecked(true);
            }
            this.ReadOpened().SetChecked(false);
            this.ReadClosed().SetChecked(false);
            this.ReadEnergized().SetChecked(false);
            this.ReadReleased().SetEnabled(true);
            if (this.stateChanged != null)
            {
                this.stateChanged(this, null);
            }
        }

        /// <summary>
        /// Reacts only to a check. The false argument leaves the closed group's state as the action
        /// set it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnClosedAction(ICheckable item)
        {
            if (item.Checked)
            {
                this.SelectClosed(false);
            }
        }

        /// <summary>
        /// Stores ClosedReleased or Closed depending on released. It then clears opened, automatic
        /// and energized, and enables released.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectClosed(bool check)
        {
            if (this.ReadReleased().IsChecked())
            {
                this.mode = CacheMode.DataTypeKind.ClosedReleased;
            }
            else
            {
                this.mode = CacheMode.DataTypeKind.Closed;
            }
            this.ReadOpened().SetChecked(false);
            if (check)
            {
                this.ReadClosed().SetChecked(true);
            }
            this.ReadAutomatic().SetChecked(false);
            this.ReadEnergized().SetChecked(false);
            this.ReadReleased().SetEnabled(true);
            if (this.stateChanged != null)
            {
                this.stateChanged(this, null);
            }
        }

        /// <summary>
        /// Only a check selects opened. Unchecking it does not restore another position.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnOpenedAction(ICheckable item)
        {
            if (item.Checked)
            {
                this.SelectOpened(false);
            }
        }

        /// <summary>
        /// Opened is stored without looking at released, which is disabled instead of cleared.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectOpened(bool check)
        {
            this.mode = CacheMode.DataTypeKind.Opened;
            if (check)
            {
                this.ReadOpened().SetChecked(true);
            }
            this.ReadClosed().SetChecked(false);
            this.ReadAutomatic().SetChecked(false);
            this.ReadEnergized().SetChecked(false);
            this.ReadReleased().SetEnabled(false);
            if (this.stateChanged != null)
            {
                this.stateChanged(this, null);
            }
        }

        /// <summary>
        /// Explicit accessors over stateChanged. Subscribers receive the switch as sender and null
        /// event arguments.
        /// </summary>
        public event EventHandler ObjectChanged
        {
            add { stateChanged += value; }
            remove { stateChanged -= value; }
        }

        // The settings form calls the automatic mode's group the latched one.
        public CheckGroup ReadLatched() => ReadAutomatic();
    }
}
