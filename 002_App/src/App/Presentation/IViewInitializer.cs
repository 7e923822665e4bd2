namespace App.Presentation
{
    /// <summary>A view that is given its presenter and its view model once, before it is used.</summary>
    public interface IViewInitializer<TView, TModel>
    {
        void Initialize(TView view, TModel viewModel);
    }
}
