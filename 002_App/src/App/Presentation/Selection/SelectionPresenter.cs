namespace App.Presentation.Selection.Contracts
{
    /// <summary>A presenter the kernel binds (ServiceLocator); nothing in the tree asks for it.</summary>
    public interface ISelectionPresenter
    {
    }
}

namespace App.Presentation.Selection
{
    /// <summary>The kernel's binding of ISelectionPresenter; nothing in the tree asks for it.</summary>
    public class SelectionPresenter : Contracts.ISelectionPresenter
    {
    }
}
