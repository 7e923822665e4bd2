namespace Execution
{
    /// <summary>The base of App.Stubs.Runners.RunnerStub, which names no member of it.</summary>
    public abstract class RunnerBase
    {
    }
}
