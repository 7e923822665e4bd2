namespace Core.Lifecycle
{
    // [Marker] in the first commit: the mark that has the kernel bind every implementer.
    [global::App.Injection.Attributes.AutoBind]
    public interface SolutionMenuBase
    {
        void Initialize();
    }
}
