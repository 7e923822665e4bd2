using System;
using System.Windows.Forms;

namespace Docking.Panels
{
    // The adapter's events, over the handler fields its first part raises.
    public partial class ScrollBarAdapter
    {
        /// <summary>
        /// Delegate + and - rules apply to every event here. Adding to a null field stores that
        /// handler alone, removing the last handler leaves null, and removing one never added
        /// changes nothing. Handlers run in the order they were added.
        /// </summary>
        public event ScrollEventHandler Scroll
        {
            add { scrollHandler = (ScrollEventHandler)scrollHandler + value; }
            remove { scrollHandler = (ScrollEventHandler)scrollHandler - value; }
        }

        public event EventHandler ValueChanged
        {
            add { valueChangedHandler = (EventHandler)valueChangedHandler + value; }
            remove { valueChangedHandler = (EventHandler)valueChangedHandler - value; }
        }

        public event EventHandler RangeChanged
        {
            add { rangeChangedHandler = (EventHandler)rangeChangedHandler + value; }
            remove { rangeChangedHandler = (EventHandler)rangeChangedHandler - value; }
        }

        public event EventHandler EnabledChanged
        {
            add { enabledChangedHandler = (EventHandler)enabledChangedHandler + value; }
            remove { enabledChangedHandler = (EventHandler)enabledChangedHandler - value; }
        }

        public event EventHandler VisibleChanged
        {
            add { visibleChangedHandler = (EventHandler)visibleChangedHandler + value; }
            remove { visibleChangedHandler = (EventHandler)visibleChangedHandler - value; }
        }
    }
}
