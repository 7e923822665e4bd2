/*
 * Gives each cell the image converted from its value on the model's current page.
 */
using CellEvents;
using Design.Converters;
using System.Drawing;
using ValueConversion;

namespace ImageResolvers
{
	public class ImageResolver : CellImageProvider, IEventArgs
	{
		public static readonly object Instance = new ImageResolver();

		private ValueConverter converter = new ValueTypeConverter(typeof(Image));

		public Image GetImage(CellReference cell)
		{
			object value = cell.Element.Model.CurrentPage.GetValue(cell);
			// A non-Image conversion result makes this cast throw.
			return (Image)converter.ConvertToValue(value);
		}
	}
}
