namespace App.Presentation.Items.Contracts
{
    /// <summary>A presenter the kernel binds (ServiceLocator); nothing in the tree asks for it.</summary>
    public interface IItemListPresenter
    {
    }
}

namespace App.Presentation.Items
{
    /// <summary>The kernel's binding of IItemListPresenter; nothing in the tree asks for it.</summary>
    public class ItemListPresenter : Contracts.IItemListPresenter
    {
    }
}
