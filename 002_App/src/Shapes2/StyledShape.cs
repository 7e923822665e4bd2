/*
 * Abstract styled shape that adds no state of its own; its copy constructor passes the source to
 * ContentElement, which copies Style.
 */
using System;
using Styling3;
using Styling.Items;
using ViewModels;
using BackgroundLayout2;
using Drawing.Anchoring;

namespace Shapes2
{
	[global::System.Serializable()]
    public abstract class StyledShape : ContentElement, IRenderable, ViewData, ILayoutElement, ICloneable, CellValue
	{
		public StyledShape() : base()
        {
        }

        public StyledShape(StyledShape source)
            : base(source)
        {

        }
    }
}
