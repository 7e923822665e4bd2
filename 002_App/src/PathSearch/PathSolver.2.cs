using App.Graphing.Data;
using FileBuffers;
using Items3;
using Shapes;

namespace PathSearch
{
    // The solver's members under the names SolverBase gives them, and its start-up hook.
    public sealed partial class PathSolver
    {
        int SolverBase.Length() => GetStep();

        Axis SolverBase.Head() => GetNodeList();

        Axis SolverBase.Tail() => GetResultList();

        bool SolverBase.Matches(PageNavigator map, BufferedFile file) => TryPlan(map, file);

        internal static void uociwBZesEwtptSjDciV(object a) { }
    }
}
