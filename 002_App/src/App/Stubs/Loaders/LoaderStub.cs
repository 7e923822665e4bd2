/*
 * Empty subclass of ViewBinding2.ViewBinder, adding no members or behavior.
 */
using System.Windows.Forms;

namespace App.Stubs.Loaders
{
    public class LoaderStub : ViewBinding2.ViewBinder
    {
    }
}
