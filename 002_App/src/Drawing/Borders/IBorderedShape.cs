/*
 * Combines the BorderStyle2 drawing contract with a settable EditorStyle named BorderStyle.
 */
using System;
using EditorStyles;
using Drawing.Elements;
namespace Drawing.Borders
{
	public interface IBorderedShape : BorderStyle2, System.ICloneable
	{
		EditorStyle BorderStyle
		{
			get;
			set;
		}
	}
}
