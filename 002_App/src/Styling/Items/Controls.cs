/*
 * Declares four UI contracts: a progress indicator with settable Value and Maximum, a text
 * suggester, a selection holder over DocumentModel2, and a hotkey target giving first, current and
 * last ControlGroup nodes.
 */
namespace Ui.Progress
{
    public interface IProgressIndicator
    {
        int Value { get; set; }
        int Maximum { get; set; }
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


namespace Collections.Ranges
{
    /// <summary>
    /// First and Last are also exposed through the methods GetFirstNode and GetLastNode.
    /// </summary>
    public interface IHotkeyTarget
    {
        global::Controls2.ControlGroup First { get; }
        global::Controls2.ControlGroup GetFirstNode();
        global::Controls2.ControlGroup GetCurrentNode();
        global::Controls2.ControlGroup Last { get; }
        global::Controls2.ControlGroup GetLastNode();
    }
}

