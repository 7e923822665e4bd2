/*
 * Empty subclass of StatusView, adding no members or behavior.
 */
using System.Windows.Forms;

namespace App.Stubs.Readers
{
    public class ReaderStub : StatusViews.StatusView
    {
    }
}
