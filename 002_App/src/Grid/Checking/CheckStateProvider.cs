/*
 * Receives a row object and a proposed CheckState, and returns a CheckState that may differ from
 * the one proposed.
 */
using System.Windows.Forms;
namespace Grid.Checking
{
	public delegate CheckState CheckStateProvider(object rowObject, CheckState newValue);
}
