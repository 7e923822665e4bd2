using System;

namespace Caching.Models
{
    /// <summary>
    /// One block of a project's catalog under its own key; Parent is the block's type.
    /// </summary>
    public class PageEntry
    {
        private readonly Guid key;
        private readonly Identity3.DataBlock value;

        public PageEntry(Identity3.DataBlock block)
        {
            key = Guid.NewGuid();
            value = block;
        }

        /// <summary>
        /// An entry read back from the working copy keeps the key it was stored under.
        /// </summary>
        public PageEntry(Guid key, Identity3.DataBlock block)
        {
            this.key = key;
            value = block;
        }

        public Guid Key() => key;

        public Identity3.DataBlock Value() => value;

        public Guid Parent() => value.TypeGuid;
    }
}
