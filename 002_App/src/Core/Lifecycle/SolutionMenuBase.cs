namespace Core.Lifecycle
{
    // The kernel binds every implementer.
    [global::App.Injection.Attributes.AutoBind]
    public interface SolutionMenuBase
    {
        void Initialize();
    }
}
