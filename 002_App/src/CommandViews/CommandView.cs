/*
 * Adds no members; all behavior comes from StatusView unchanged.
 */
namespace CommandViews
{
    public class CommandView : StatusViews.StatusView
    {
    }
}
