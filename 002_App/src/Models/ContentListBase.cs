using System.Collections.Generic;
using Content;
using PropertyProxies;

namespace Models
{
    /// <summary>
    /// The quick-search list's view model: whether the list is shown and its entries. Its proxy
    /// raises a change notification for each property set.
    /// </summary>
    public class ContentListBase : NotifyPropertyChangedBase
    {
        public virtual bool IsShown { get; set; }

        public virtual IEnumerable<ContentEntry> Items { get; set; }
    }
}
