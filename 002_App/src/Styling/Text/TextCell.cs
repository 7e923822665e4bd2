/*
 * A drawable cell value with settable text, fore color and font.
 */
using Drawing.Anchoring;
using System;
namespace Styling.Text
{
	public interface TextCell : CellValue, ICloneable
	{
		string Value
		{
			get;
			set;
		}
		System.Drawing.Color ForeColor
		{
			get;
			set;
		}
		System.Drawing.Font Font
		{
			get;
			set;
		}
	}
}
