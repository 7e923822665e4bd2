/*
 * Exposes a length plus head and tail Axis values, and checks whether it Matches a map and a
 * BufferedFile.
 */
namespace Shapes
{
    using App.Graphing.Data;
    using FileBuffers;
    using Items3;

    public interface SolverBase
    {
        int Length();

        Axis Head();

        Axis Tail();

        bool Matches(PageNavigator map, BufferedFile file);
    }
}
