using System.Drawing;

namespace Styling
{
	public partial class DefaultStyle
	{
		/// <summary>
		/// A label drawn in blue with the default control font.
		/// </summary>
		public DefaultStyle()
		{
			Font = (Font)GetDefaultFont();
			ForeColor = GetBlueColor();
		}
	}
}
