/*
 * Declares a host for ToolStripMenuItem entries that also takes index, depth, range, scale and
 * enabled settings. It exposes a PageNavigator source and reads or sets its DataFormatAdapter mode
 * through two Mode overloads.
 */
using App.Graphing.Formatting;
using App.Graphing.Data;
using System.Windows.Forms;
namespace Menus.Contracts
{
	public interface MenuHost
	{
		void AttachMenu(System.Windows.Forms.ToolStripMenuItem menuItem);
		void DetachMenu(System.Windows.Forms.ToolStripMenuItem menuItem);
		void SetIndex(int index);
		void Reset();
		void SetEnabled(bool enabled);
		void SetDepth(int depth);
		PageNavigator Source();
		DataFormatAdapter Mode();
		void Mode(DataFormatAdapter mode);
		void SetRange(int start, int end);
		void Scale(double scaleX, double scaleY);
		void Clear();
		void Report(int code, string title, string message);
		void Commit();
	}
}
