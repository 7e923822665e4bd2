/*
 * Four double edges; as a struct it is copied into CellReader.Read, so any changes the callee
 * makes stay local to it.
 */
namespace Bounds2
{
    public struct ReadContext
    {
        public double Left;
        public double Top;
        public double Right;
        public double Bottom;
    }
}
