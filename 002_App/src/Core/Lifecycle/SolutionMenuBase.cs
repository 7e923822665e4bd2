namespace Core.Lifecycle
{
    [global::App.Injection.Attributes.AutoBind]
    public interface SolutionMenuBase
    {
        void Initialize();
    }
}
