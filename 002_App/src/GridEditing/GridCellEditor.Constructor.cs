using System;
using System.Windows.Forms;

namespace GridEditing
{
	public abstract partial class GridCellEditor
	{
		/// <summary>
		/// Makes the editor's control; the cell is not drawn under it while it edits and the
		/// control takes the cell's colours and font.
		/// </summary>
		protected GridCellEditor(Type type) : base(type)
		{
			hostControl = CreateControlOf(this);
			SetIsEnabled(false);
			SetIsDirty(true);
		}

		internal static void AddKeyPressHandler(object control, object handler) => ((Control)control).KeyPress += (KeyPressEventHandler)handler;
	}
}
