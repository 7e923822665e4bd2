/*
 * Shows a MapEntity at an optional Point that defaults to null, and can Reset.
 */
namespace Dragging
{
    using System.Drawing;
    using Addressing;

    public interface ICanvas
    {
        void Show(MapEntity map, Point? position = null);

        void Reset();
    }
}
