/*
 * Mouse handler whose sender is typed as GridBase2 rather than object.
 */
using GridControls;
using System.Windows.Forms;
namespace Events.Mouse
{
	public delegate void MouseEventDelegate(GridBase2 sender, MouseEventArgs e);
}
