namespace ViewModels
{
    /// <summary>
    /// A background element that shows the state of a button.
    /// </summary>
    public interface ViewData : Styling.Items.IRenderable
    {
    }
}
