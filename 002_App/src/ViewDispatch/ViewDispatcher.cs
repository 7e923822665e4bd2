/*
 * Adds no members; all behavior comes from ViewStateMachine unchanged.
 */
namespace ViewDispatch
{
    public class ViewDispatcher : ViewStates.ViewStateMachine
    {
    }
}
