/*
 * Looks up a schema entry by a reference string. It matches the reference ordinally against each
 * entry's Id first, and against its Location only when no Id matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SchemaLookup;
namespace SchemaLookup
{
    public class SchemaLocator
    {
        IList<ISchemaEntry> entries;
        public IList<ISchemaEntry> GetEntries() => entries;
        protected void SetEntries(IList<ISchemaEntry> value) => entries = value;
        public SchemaLocator()
        {
            SetEntries(new List<ISchemaEntry>());
        }
        public virtual ISchemaEntry FindEntry(string reference)
        {
            ISchemaEntry b;
            // SingleOrDefault returns null when nothing matches and throws when two or more
            // entries share the same Id.
            b = GetEntries().SingleOrDefault(s => string.Equals((string)s.Id, reference, StringComparison.Ordinal));
            if (b == null)
            {
                b = GetEntries().SingleOrDefault(s => string.Equals((string)s.Location, reference, StringComparison.Ordinal));
            }
            return b;
        }
    }
}
