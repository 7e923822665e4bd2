/*
 * Empty subclass of RunnerBase, adding no members or behavior.
 */
namespace App.Stubs.Runners
{
    public class RunnerStub : Execution.RunnerBase
    {
    }
}
