namespace App.Docking
{
    public partial class DockPanelHost
    {
        /// <summary>
        /// Raised after every layout switch or layout change, once Controlled holds the active
        /// layout's visible panels.
        /// </summary>
        public event System.EventHandler ObjectChanged
        {
            add { controlledChanged = CombineHandlers(controlledChanged, value); }
            remove { controlledChanged = RemoveHandler(controlledChanged, value); }
        }

        // The names DocumentPresenter and PageEditor use for the tabbed-view check and for the
        // switch to the split (sizable) arrangement.
        public bool IsVisible() => IsTabbedViewActive();

        public void Reset() => ShowSplitLayout();
    }
}
