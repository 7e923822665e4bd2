/*
 * Static helpers that apply single control settings while a form is built: gradient and repeat
 * settings on buttons, a TableLayoutPanel's columns, rows and cells, a tree view's colors and
 * bound objects, and form-level properties and event handlers. Each helper takes its targets as
 * object, casts them to the concrete WinForms or application type, and performs one member access.
 * Getters return inner objects (flat appearance, style collections, control collections,
 * resources) as object, so they must be passed to the matching helper that casts them back. A
 * wrongly typed argument throws InvalidCastException at the cast, and a null target throws
 * NullReferenceException at the member access.
 */
#pragma warning disable
namespace App.DynamicBinding
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    public partial class AsyncSnapshotHost : global::Docking.Contracts.HotkeyForm
    {
        [StructLayout(LayoutKind.Auto)]
        private partial struct LayoutRestoreState : System.Runtime.CompilerServices.IAsyncStateMachine
        {
            /// <summary>
            /// Only fields are declared here: this instance, a kernel, a pending awaiter over a
            /// DocumentHost and a boxed pending value. Any logic that reads state, builder or the
            /// awaiter, including the IAsyncStateMachine members, is defined elsewhere in this
            /// partial struct.
            /// </summary>
            public int state;
            public AsyncTaskBuilders.AsyncTaskBuilder builder;
            public AsyncSnapshotHost owner;
            public App.Injection.Kernels.IKernel container;
            private ResultAwaiters.ValueAwaiter<global::ProjectInfoMapping.DocumentHost> pendingAwaiter;
            private object pendingState;
        }

        /// <summary>
        /// Forwards the flag to the button's SetSuspended; the argument must be a
        /// GradientRepeatButton, not just any ButtonBase.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetTargetFlag(object a, bool b)
        {
            ((global::RepeatGradientButtons.GradientRepeatButton)a).SetSuspended(b);
        }

        /// <summary>
        /// The returned object is a FlatButtonAppearance, the input SetFlatBorderColor expects; the
        /// appearance belongs to the button, so changing it changes that button.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  object GetFlatAppearance(object a)
        {
            // The border color set through this object only shows when the button's FlatStyle is
            // Flat.
            return ((ButtonBase)a).FlatAppearance;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetFlatBorderColor(object a, Color b)
        {
            ((FlatButtonAppearance)a).BorderColor = b;
        }

        /// <summary>
        /// SetColorOne through SetColorSix each write a different gradient color on the same
        /// button: normal, pressed and focused, each with a begin and an end.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetColorOne(object a, Color b)
        {
            ((global::RepeatGradientButtons.GradientRepeatButton)a).GradientBeginColor = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetColorTwo(object a, Color b)
        {
            ((global::RepeatGradientButtons.GradientRepeatButton)a).PressedGradientBeginColor = b;
        }

        /// <summary>
        /// Returns a fixed color so callers can pass it on to one of the color setters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  Color GetBrownColor()
        {
            return Color.Brown;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetColorThree(object a, Color b)
        {
            ((global::RepeatGradientButtons.GradientRepeatButton)a).PressedGradientEndColor = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetColorFour(object a, Color b)
        {
            ((global::RepeatGradientButtons.GradientRepeatButton)a).GradientEndColor = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetColorFive(object a, Color b)
        {
            ((global::RepeatGradientButtons.GradientRepeatButton)a).FocusGradientBeginColor = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  Color GetDarkOrangeColor()
        {
            return Color.DarkOrange;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetColorSix(object a, Color b)
        {
            ((global::RepeatGradientButtons.GradientRepeatButton)a).FocusGradientEndColor = b;
        }

        /// <summary>
        /// RepeatOnHold and RepeatInterval are set separately; the interval value is passed through
        /// unchanged, with no range check here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetFlagOne(object a, bool b)
        {
            ((global::RepeatGradientButtons.GradientRepeatButton)a).RepeatOnHold = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetIndexValue(object a, int b)
        {
            ((global::RepeatGradientButtons.GradientRepeatButton)a).RepeatInterval = b;
        }

        /// <summary>
        /// b may be null, which clears the image; any other non-Image object throws
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetButtonImage(object a, object b)
        {
            ((ButtonBase)a).Image = (Image)b;
        }

        /// <summary>
        /// The DisplayMode2 value goes to SetImageAlignment unchanged, with no check here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void AddEntry(object a, ButtonImageDisplay.DisplayMode2 b)
        {
            ((global::RepeatGradientButtons.GradientRepeatButton)a).SetImageAlignment(b);
        }

        /// <summary>
        /// The string goes to the button's SetTag; despite the helper's name, this code does not
        /// set Text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetLabelText(object a, object b)
        {
            ((global::RepeatGradientButtons.GradientRepeatButton)a).SetTag((string)b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetUseVisualStyleBackColor(object a, bool b)
        {
            ((ButtonBase)a).UseVisualStyleBackColor = b;
        }

        /// <summary>
        /// Subscribes b to CheckedChanged; b must be an EventHandler delegate, and each call adds
        /// one more subscription.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void AddCheckedChangedHandler(object a, object b)
        {
            ((global::RepeatGradientButtons.GradientRepeatButton)a).CheckedChanged += (EventHandler)b;
        }

        /// <summary>
        /// a is the ToolTip component, b the control and c the text; the ToolTip keeps the text for
        /// that control until it is set again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetControlToolTip(object a, object b, object c)
        {
            ((ToolTip)a).SetToolTip((Control)b, (string)c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetControlVisible(object a, bool b)
        {
            ((Control)a).Visible = b;
        }

        /// <summary>
        /// Returns the resource stored under the name b, or null if there is none; callers cast the
        /// result, as SetButtonImage and SetIcon do.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  object GetResourceObject(object a, object b)
        {
            return ((System.Resources.ResourceManager)a).GetObject((string)b);
        }

        /// <summary>
        /// Only a Panel or a subclass such as TableLayoutPanel is accepted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetPanelAutoSizeMode(object a, AutoSizeMode b)
        {
            ((Panel)a).AutoSizeMode = b;
        }

        /// <summary>
        /// ColumnCount must not be negative; WinForms throws ArgumentOutOfRangeException for a
        /// negative value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetColumnCount(object a, int b)
        {
            ((TableLayoutPanel)a).ColumnCount = b;
        }

        /// <summary>
        /// Returns the column style collection that AddColumnStyle expects as its first argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  object GetColumnStyles(object a)
        {
            return ((TableLayoutPanel)a).ColumnStyles;
        }

        /// <summary>
        /// Returns the index of the new style, so the first style added to an empty collection
        /// returns 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  int AddColumnStyle(object a, object b)
        {
            return ((TableLayoutColumnStyleCollection)a).Add((ColumnStyle)b);
        }

        /// <summary>
        /// Returns the panel's TableLayoutControlCollection, the only kind of collection
        /// AddControlAtCell can cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  object GetPanelControls(object a)
        {
            return ((TableLayoutPanel)a).Controls;
        }

        /// <summary>
        /// c is the column and d the row, so Add(collection, button, 1, 0) puts the button in the
        /// second column of the first row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void AddControlAtCell(object a, object b, int c, int d)
        {
            ((TableLayoutControlCollection)a).Add((Control)b, c, d);
        }

        /// <summary>
        /// With FixedSize, adding a control once every cell is full throws ArgumentException, while
        /// AddRows or AddColumns grows the grid.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetGrowStyle(object a, TableLayoutPanelGrowStyle b)
        {
            ((TableLayoutPanel)a).GrowStyle = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetRowCount(object a, int b)
        {
            ((TableLayoutPanel)a).RowCount = b;
        }

        /// <summary>
        /// Returns the row style collection that AddRowStyle expects; as with columns, the returned
        /// int is the new style's index.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  object GetRowStyles(object a)
        {
            return ((TableLayoutPanel)a).RowStyles;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  int AddRowStyle(object a, object b)
        {
            return ((TableLayoutRowStyleCollection)a).Add((RowStyle)b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetAllowDrop(object a, bool b)
        {
            ((Control)a).AllowDrop = b;
        }

        /// <summary>
        /// TreeView helpers from here on; the EditableTreeView ones need that subclass, while the
        /// others take any TreeView.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetTreeViewBorderStyle(object a, BorderStyle b)
        {
            ((TreeView)a).BorderStyle = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetHideSelection(object a, bool b)
        {
            ((TreeView)a).HideSelection = b;
        }

        /// <summary>
        /// ImageIndex and SelectedImageIndex refer to images in the tree's ImageList.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetImageIndex(object a, int b)
        {
            ((TreeView)a).ImageIndex = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetLineColor(object a, Color b)
        {
            ((TreeView)a).LineColor = b;
        }

        /// <summary>
        /// Sets the drop-line color through SetDropLineColor, not the tree's ForeColor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void ApplyTextColor(object a, Color b)
        {
            ((global::App.MapTree.EditableTreeView)a).SetDropLineColor(b);
        }

        /// <summary>
        /// Sets the hover background through SetHoverBackColor, not the control's BackColor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void ApplyBackColor(object a, Color b)
        {
            ((global::App.MapTree.EditableTreeView)a).SetHoverBackColor(b);
        }

        /// <summary>
        /// b must be a TreeSynchronizer, which SetModel binds to the tree.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void AddItem2(object a, object b)
        {
            ((global::App.MapTree.EditableTreeView)a).SetModel((global::ParentRefs.TreeSynchronizer)b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetSelectedImageIndex(object a, int b)
        {
            ((TreeView)a).SelectedImageIndex = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetShowNodeToolTips(object a, bool b)
        {
            ((TreeView)a).ShowNodeToolTips = b;
        }

        /// <summary>
        /// b must be a ProjectPresenter, which is handed to SetProvider.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void AttachItem(object a, object b)
        {
            ((global::App.MapTree.EditableTreeView)a).SetProvider((global::App.Graphing.Projects.ProjectPresenter)b);
        }

        /// <summary>
        /// b must be a DocumentPresenter; the presenter itself, not its Controlled value, goes to
        /// SetIndicatorStyle.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void BindControlled(object a, object b)
        {
            ((global::App.MapTree.EditableTreeView)a).SetIndicatorStyle((global::DocumentViewer.DocumentPresenter)b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  Color GetLightGreenColor()
        {
            return Color.LightGreen;
        }

        /// <summary>
        /// Sets the drag-indicator color, a separate setting from the drop-line and hover colors
        /// above.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void ApplyAccentColor(object a, Color b)
        {
            ((global::App.MapTree.EditableTreeView)a).SetDragIndicatorColor(b);
        }

        /// <summary>
        /// WinForms scales by current dimensions divided by these; with 96×96 stored and DPI
        /// scaling at 144 dpi, controls grow by 1.5.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetAutoScaleDimensions(object a, SizeF b)
        {
            ((ContainerControl)a).AutoScaleDimensions = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetAutoScaleMode(object a, AutoScaleMode b)
        {
            ((ContainerControl)a).AutoScaleMode = b;
        }

        /// <summary>
        /// Sets the client area, so the outer window is larger by its border and caption.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetClientSize(object a, Size b)
        {
            ((Form)a).ClientSize = b;
        }

        /// <summary>
        /// Returns the plain Control.ControlCollection; AddControlAtCell cannot take it unless the
        /// control is a TableLayoutPanel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  object GetControls2(object a)
        {
            return ((Control)a).Controls;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetIcon(object a, object b)
        {
            ((Form)a).Icon = (Icon)b;
        }

        /// <summary>
        /// With KeyPreview on, the form receives key events before the focused control does.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetKeyPreview(object a, bool b)
        {
            ((Form)a).KeyPreview = b;
        }

        /// <summary>
        /// Setting MainMenuStrip does not add the strip to the form; it must also be in the form's
        /// controls to appear.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetMainMenuStrip(object a, object b)
        {
            ((Form)a).MainMenuStrip = (MenuStrip)b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetControlName2(object a, object b)
        {
            ((Control)a).Name = (string)b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void SetWindowState(object a, FormWindowState b)
        {
            ((Form)a).WindowState = b;
        }

        /// <summary>
        /// b must be a FormClosingEventHandler; a handler can set Cancel on the event arguments to
        /// keep the form open.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void AddFormClosingHandler(object a, object b)
        {
            ((Form)a).FormClosing += (FormClosingEventHandler)b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void AddResizeHandler(object a, object b)
        {
            ((Control)a).Resize += (EventHandler)b;
        }

        /// <summary>
        /// Passing true makes ResumeLayout run any layout that was requested while layout was
        /// suspended.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void ResumeControlLayout(object a, bool b)
        {
            ((Control)a).ResumeLayout(b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void PerformControlLayout(object a)
        {
            ((Control)a).PerformLayout();
        }

        /// <summary>
        /// Ends batch initialization on a component that implements ISupportInitialize; other
        /// objects throw InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void FinishInit(object a)
        {
            ((ISupportInitialize)a).EndInit();
        }

        /// <summary>
        /// Same body as ResumeControlLayout; likewise PerformParentLayout matches
        /// PerformControlLayout.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void ResumeParentLayout(object a, bool b)
        {
            ((Control)a).ResumeLayout(b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  void PerformParentLayout(object a)
        {
            ((Control)a).PerformLayout();
        }

        /// <summary>
        /// Returns the presenter's Controlled value as object, so callers have to cast it back to
        /// use it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal  object GetControlled2(object a)
        {
            return ((global::DocumentViewer.DocumentPresenter)a).Controlled;
        }
    }
}
