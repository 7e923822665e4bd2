/*
 * Builds the grid cell for a value of a given type. A bool gets a HandlerStub, and any other type
 * gets a new ViewBuilder whose controller is the editor resolved for that type. Whatever
 * controller the cell then reports is enabled and set editable or read-only from the flag.
 */
using System;
using System.Windows.Forms;

namespace App.ViewBuilding
{
    public class ViewBuilder : Bindings2.ModelViewBinding
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static global::Controls.Views.GridCell CreateOrFind(Type valueType, bool editable)
        {
            global::Controls.Views.GridCell cell;
            // Only an exact match counts, so bool? and every other type take the editor path.
            if (valueType == GetBoolType(typeof(bool).TypeHandle))
            {
                cell = new App.Stubs.Handlers.HandlerStub();
            }
            else
            {
                cell = new ViewBuilder();
                // The resolved editor must be a ValueEditorControl, or AddChild's cast throws.
                AddChild(cell, WrapValue(valueType));
            }

            // Runs only when the cell reports a controller. GetChildren is called again for each
            // use rather than stored.
            if (GetChildren(cell) != null)
            {
                // The controller must be both a ValueConverter and a ValueEditorControl, because
                // each of these helpers casts it to one of them.
                SetFlagValue(GetChildren(cell), true);
                NotifyUpdate(GetChildren(cell), editable);
            }

            return cell;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Type GetBoolType(RuntimeTypeHandle handle) => Type.GetTypeFromHandle(handle);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object WrapValue(Type type) => TypeEditing.EditorResolver.ResolveEditor(type);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddChild(object cell, object editor) => ((global::Controls.Views.GridCell)cell).SetController((Editors.ValueEditorControl)editor);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetChildren(object cell) => ((global::Controls.Views.GridCell)cell).GetController();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetFlagValue(object converter, bool value) => ((ValueConversion.ValueConverter)converter).IsEnabled = value;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void NotifyUpdate(object editor, bool value) => ((Editors.ValueEditorControl)editor).SetEditable(value);
    }
}
