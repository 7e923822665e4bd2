namespace Styling.Items
{
    /// <summary>
    /// ICloneable.Clone returns object, so callers cast the copy back to the type they need.
    /// </summary>
    public interface IRenderable : global::BackgroundLayout2.ILayoutElement, global::Drawing.Anchoring.CellValue, System.ICloneable
    {
        global::ButtonStyle Style { get; set; }
    }
}

namespace Media.Images
{
    public interface ILayoutItem : global::Drawing.Anchoring.CellValue, System.ICloneable
    {
        System.Drawing.Image Value { get; set; }
    }
}

namespace Ui.Progress
{
    public interface IProgressIndicator
    {
        /// <summary>
        /// The contract does not keep Value within 0..Maximum. Both are plain settable ints.
        /// </summary>
        int Value { get; set; }
        int Maximum { get; set; }
    }
}

namespace Filters.Values
{
    public interface ColorScheme
    {
        bool TryApply(global::DataGridBinding.GridPropertyDescriptor descriptor, int index, object value);
        global::Controls.Views.GridCell Transform(global::Controls.Views.GridCell cell);
    }
}

namespace Text.Suggestions
{
    public interface DocumentHost
    {
        System.Collections.Generic.IEnumerable<string> Suggest(string text);
    }
}

namespace Ui.Selection
{
    public interface ISelectable
    {
        global::App.Graphing.ProjectModels.DocumentModel2 GetSelection();
        void SetSelection(global::App.Graphing.ProjectModels.DocumentModel2 selection);
        void ClearSelection();
    }
}

namespace Reflection.Accessors
{
    public interface PropertyAccessor : global::IEventArgs
    {
        object GetValue(global::CellEvents.CellReference cell);
        void SetValue(global::CellEvents.CellReference cell, object value);
    }
}


namespace Collections.Ranges
{
    public interface IHotkeyTarget
    {
        global::Controls2.ControlGroup First { get; }
        global::Controls2.ControlGroup GetFirstNode();
        global::Controls2.ControlGroup GetCurrentNode();
        global::Controls2.ControlGroup Last { get; }
        global::Controls2.ControlGroup GetLastNode();
    }
}

namespace Ui.CheckableStyles
{
    public interface CheckBoxControl : global::Drawing.Anchoring.CellValue, System.ICloneable
    {
        global::ButtonStyle Style { get; set; }
        /// <summary>
        /// CheckState2 is a different type from the Windows Forms CheckState returned by
        /// RowCheckStateGetter, so moving a value between them needs an explicit conversion.
        /// </summary>
        global::CheckState2 CheckBoxState { get; set; }
    }
}

