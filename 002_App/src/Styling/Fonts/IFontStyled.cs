/*
 * Exposes font, font style, fore color and back color as read-write properties.
 */
using System.Drawing;
using System.Windows.Forms;
namespace Styling.Fonts
{
	public interface IFontStyled
	{
		Font Font
		{
			get;
			set;
		}
		FontStyle FontStyle
		{
			get;
			set;
		}
		Color ForeColor
		{
			get;
			set;
		}
		Color BackColor
		{
			get;
			set;
		}
	}
}
