/*
 * Adds nothing to ViewBinder. ViewBuilder uses it as the cell for bool values.
 */
namespace App.Stubs.Handlers
{
    public class HandlerStub : ViewBinding.ViewBinder
    {
    }
}
