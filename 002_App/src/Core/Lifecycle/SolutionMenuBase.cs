namespace Core.Lifecycle
{
    [global::Marker]
    public interface SolutionMenuBase
    {
        void Initialize();
    }
}
