/*
 * Activity whose Execute and constructor both do nothing.
 */
using Workflow;

namespace Bootstrap
{
    public class BootstrapComponent:ActivityBase
    {
        protected override void Execute()
        {
        }

        public BootstrapComponent()
        {
        }
    }
}
