using FileBuffers;
using App.Graphing.Data;
using Items3;
using Shapes;

namespace PathSearch
{
    public sealed partial class PathSolver
    {
        /// <summary>
        /// These explicit SolverBase members forward to the class's own methods and are reachable
        /// only through the interface.
        /// </summary>
        int SolverBase.Length() => GetStep();

        Axis SolverBase.Head() => GetNodeList();

        Axis SolverBase.Tail() => GetResultList();

        bool SolverBase.Matches(PageNavigator map, BufferedFile file) => TryPlan(map, file);

        internal static void InitializeInstance(object a) { }
    }
}
