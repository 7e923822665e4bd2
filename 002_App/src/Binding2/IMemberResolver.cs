/*
 * Works from a Type to list columns: GetColumns returns ListColumn objects, BindMembers applies
 * them to an ObjectListView, and both take an includeAll flag.
 */
namespace Binding2
{
    using System;
    using System.Collections.Generic;
    using Columns;
    using Platform;

    public interface IMemberResolver
    {
        void BindMembers(ObjectListView listView, Type type, bool includeAll);

        IList<ListColumn> GetColumns(Type type, bool includeAll);
    }
}
