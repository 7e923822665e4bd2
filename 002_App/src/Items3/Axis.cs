/*
 * Sized axis of strings indexed by int, with a read-only check and a Cursor that returns an
 * AxisWrapper.
 */
namespace Items3
{
    using Axes;

    public interface Axis
    {
        int Size { get; }

        void SetSize(int size);

        bool IsReadOnly();

        string this[int index] { get; }

        AxisWrapper Cursor();
    }
}
