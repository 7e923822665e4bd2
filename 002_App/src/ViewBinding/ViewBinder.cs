/*
 * Static helpers that cast untyped arguments to a binding, editor or page cache and forward a
 * single call, alongside the bootstrap call and constant predicates.
 */
using System;

namespace ViewBinding
{
    public partial class ViewBinder : Bindings2.ModelViewBinding
    {
        internal static void Bootstrap() { Diagnostics2.Bootstrapper.Initialize(); }
        internal static void AssignView(object target, object view) => ((Bindings2.ModelViewBinding)target).View = (Views2.ViewElement)view;
        internal static Type ResolveType(RuntimeTypeHandle handle) => Type.GetTypeFromHandle(handle);
        /// <summary>
        /// Despite its name, this only sets the editor's formatter from the given flags.
        /// </summary>
        internal static void AddChild(object editor, Cells.CellFlags flags) => ((Editors.ValueEditorControl)editor).SetFormatter(flags);
        internal static object Invoke(object cache, object args) => ((PageCaching.PageCache)cache).AddPage((global::IEventArgs)args);
        internal static bool AlwaysTrue() => true;
        internal static bool AlwaysFalse() => false;
    }
}
