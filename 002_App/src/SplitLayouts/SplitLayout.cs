namespace SplitLayouts
{
    public class SplitLayout
    {
        private bool panel1Visible;

        private bool panel2Visible;

        /// <summary>
        /// True when the third panel is shown (the tabbed layout's third tab; the split layout
        /// shows all three).
        /// </summary>
        private bool stacked;

        public bool GetPanel1Visible()
        {
            return panel1Visible;
        }

        public void SetPanel1Visible(bool value)
        {
            panel1Visible = value;
        }

        public bool GetPanel2Visible()
        {
            return panel2Visible;
        }

        public void SetPanel2Visible(bool value)
        {
            panel2Visible = value;
        }

        public bool GetStacked()
        {
            return stacked;
        }

        public void SetStacked(bool value)
        {
            stacked = value;
        }

        /// <summary>
        /// Defaults to only the first panel shown; callers needing the other panels must pass
        /// them to the other constructor.
        /// </summary>
        public SplitLayout()
        {
            SetPanel1Visible(true);
            SetPanel2Visible(false);
            SetStacked(false);
        }

        /// <summary>
        /// Arguments are stored as given, with no check that at least one panel stays visible.
        /// </summary>
        public SplitLayout(bool panel1Visible, bool panel2Visible, bool stacked)
        {
            SetPanel1Visible(panel1Visible);
            SetPanel2Visible(panel2Visible);
            SetStacked(stacked);
        }
    }
}
