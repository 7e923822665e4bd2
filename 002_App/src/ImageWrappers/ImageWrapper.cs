/*
 * Returns one settable image for every cell, whichever cell is asked.
 */
using CellEvents;
using System.Drawing;

namespace ImageWrappers
{
	public class ImageWrapper : CellImageProvider, IEventArgs
	{
		private Image image;

		/// <summary>
		/// The image stays null until the property is set.
		/// </summary>
		public ImageWrapper()
		{
		}

		public ImageWrapper(Image image)
		{
			this.image = image;
		}

		public Image Image
		{
			get
			{
				return image;
			}
			set
			{
				image = value;
			}
		}

		public Image GetImage(CellReference cell)
		{
			return image;
		}
	}
}
