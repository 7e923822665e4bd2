/*
 * Places three supplied controls in nested SplitContainers: an outer split stacks an upper and a
 * lower panel, the upper holds an inner split with the header on the left and the footer on the
 * right, and the lower holds the body. The constructor stores the controls and then builds the
 * containers, which read them back and skip any that are null.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace LayoutBuilders
{
    public class SplitLayoutBuilder : LayoutControls.LayoutPanelBase
    {
        /// <summary>
        /// Inner split, docked inside the outer split's upper panel.
        /// </summary>
        private System.Windows.Forms.SplitContainer topSplit;

        private System.Windows.Forms.SplitContainer mainSplit;

        /// <summary>
        /// The header and footer share the upper split side by side; the body fills the lower
        /// half.
        /// </summary>
        public SplitLayoutBuilder(Control header, Control body, Control footer)
        {
            SetHeaderControl(header);
            SetBodyControl(body);
            SetFooterControl(footer);
            // Must follow the setters, because building the containers reads the stored controls.
            InitializeComponent();
        }

        /// <summary>
        /// All three panels are always shown, so the layout never changes and this is never
        /// raised.
        /// </summary>
        public override event EventHandler LayoutChanged;

        public override SplitLayouts.SplitLayout CurrentLayout
        {
            get
            {
                // Returns a new object on each read, with all three flags set.
                return new SplitLayouts.SplitLayout(true, true, true);
            }
        }

        public override global::Ui.Layouts.ILayoutKind Type
        {
            get
            {
                return global::Ui.Layouts.ILayoutKind.AllSizable;
            }
        }

        public void BuildLayout()
        {
            // Clearing each panel first keeps repeated calls from adding duplicates; unlike
            // construction, this needs all three controls to be non-null.
            topSplit.Panel1.Controls.Clear();
            GetHeaderControl().Dock = System.Windows.Forms.DockStyle.Fill;
            topSplit.Panel1.Controls.Add(GetHeaderControl());

            topSplit.Panel2.Controls.Clear();
            GetFooterControl().Dock = System.Windows.Forms.DockStyle.Fill;
            topSplit.Panel2.Controls.Add(GetFooterControl());

            mainSplit.Panel2.Controls.Clear();
            GetBodyControl().Dock = System.Windows.Forms.DockStyle.Fill;
            mainSplit.Panel2.Controls.Add(GetBodyControl());
        }

        private void InitializeComponent()
        {
            mainSplit = new System.Windows.Forms.SplitContainer();
            topSplit = new System.Windows.Forms.SplitContainer();
            mainSplit.SuspendLayout();
            topSplit.SuspendLayout();
            SuspendLayout();

            mainSplit.Location = new System.Drawing.Point(0, 0);
            mainSplit.Name = Localization3.StringTable.GetFormatName(2026);
            mainSplit.Size = new System.Drawing.Size(150, 100);
            mainSplit.Panel1.Controls.Add(topSplit);
            mainSplit.Dock = System.Windows.Forms.DockStyle.Fill;
            mainSplit.Orientation = System.Windows.Forms.Orientation.Horizontal;
            mainSplit.TabIndex = 0;
            mainSplit.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;

            if (GetBodyControl() != null)
            {
                GetBodyControl().Dock = System.Windows.Forms.DockStyle.Fill;
                mainSplit.Panel2.Controls.Add(GetBodyControl());
            }

            topSplit.Location = new System.Drawing.Point(0, 0);
            topSplit.Name = Localization3.StringTable.GetFormatName(2048);
            topSplit.Size = new System.Drawing.Size(150, 100);
            topSplit.TabIndex = 0;

            mainSplit.ResumeLayout(false);
            topSplit.ResumeLayout(false);

            topSplit.Dock = System.Windows.Forms.DockStyle.Fill;
            topSplit.Orientation = System.Windows.Forms.Orientation.Vertical;
            topSplit.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;

            if (GetHeaderControl() != null)
            {
                GetHeaderControl().Dock = System.Windows.Forms.DockStyle.Fill;
                topSplit.Panel1.Controls.Add(GetHeaderControl());
            }

            if (GetFooterControl() != null)
            {
                GetFooterControl().Dock = System.Windows.Forms.DockStyle.Fill;
                topSplit.Panel2.Controls.Add(GetFooterControl());
            }

            ResumeLayout(false);
            Controls.Add(mainSplit);
        }
    }
}
