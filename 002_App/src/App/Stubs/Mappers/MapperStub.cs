/*
 * Empty subclass of ModeViewBase, adding no members or behavior.
 */
using System.Windows.Forms;

namespace App.Stubs.Mappers
{
    public class MapperStub : ModeViews.ModeViewBase
    {
    }
}
