/*
 * An ExtendedTextEditor subclass that only forwards its type to the base constructor and adds
 * static helpers returning fixed flags.
 */
using System.ComponentModel;

namespace DesignTime
{
    [ToolboxItem(false)]
    public class DesignTimeHelper : ExtendedTextEditors.ExtendedTextEditor
    {
        public DesignTimeHelper(System.Type type) : base(type)
        {
        }

        internal static void InitializeDesignTime()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }

        internal static bool IsDesignMode() => true;

        internal static bool IsRuntimeMode() => false;
    }
}
