using System;

namespace SollaBex.Mod.Installer
{
    public partial class MapDocumentNode
    {
        /// <summary>
        /// Subscribing and unsubscribing go straight to the objectChanged delegate.
        /// </summary>
        public event EventHandler ObjectChanged
        {
            add { objectChanged += value; }
            remove { objectChanged -= value; }
        }
    }
}
