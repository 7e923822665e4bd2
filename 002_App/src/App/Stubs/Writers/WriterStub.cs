/*
 * Empty subclass of ViewStateMachine, adding no members or behavior.
 */
using System.Windows.Forms;

namespace App.Stubs.Writers
{
    public class WriterStub : ViewStates.ViewStateMachine
    {
    }
}
