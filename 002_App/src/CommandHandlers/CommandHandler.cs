/*
 * Adds no members; all behavior comes from ModeViewBase unchanged.
 */
namespace CommandHandlers
{
    public class CommandHandler : ModeViews.ModeViewBase
    {
    }
}
