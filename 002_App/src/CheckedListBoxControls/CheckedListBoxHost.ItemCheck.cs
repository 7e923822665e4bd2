using System.Windows.Forms;

namespace CheckedListBoxControls
{
	/// <summary>
	/// A checked list box in a tool strip: the hosted list and its ItemCheck event, raised with the
	/// host as sender.
	/// </summary>
	public partial class CheckedListBoxHost
	{
		private ItemCheckEventHandler itemCheckHandler;

		public CheckedListBoxHost() : base(new CheckedListBox())
		{
		}

		public event ItemCheckEventHandler ItemCheck
		{
			add { itemCheckHandler += value; }
			remove { itemCheckHandler -= value; }
		}
	}
}
