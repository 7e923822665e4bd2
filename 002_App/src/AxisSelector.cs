/*
 * Turns axis positions into text labels: each label is index times Factor plus Offset, printed
 * with Precision decimal places. The format lives in the wrapped AxisData, so a SetFormat call
 * changes every label read after it.
 */
using System;
using SollaBex.Core.Metadata;

public class AxisSelector : Axes.AxisWrapper
{
	public AxisSelector(AxisData data) : base(data)
	{
	}

	/// <summary>
	/// A new axis of the given size whose labels count from 0 (factor 1, offset 0).
	/// </summary>
	public AxisSelector(int size) : base(new AxisData { Size = size })
	{
	}

	public DataFormat GetFormat()
	{
		return ((AxisData)this.axisData).Format;
	}

	public void SetFormat(DataFormat format)
	{
		((AxisData)this.axisData).Format = format;
	}

	public override string this[int index]
	{
		get
		{
			// Example: Factor 2, Offset 1, Precision 2, index 3 gives 3·2+1 = 7, printed "7.00"
			// with the decimal separator taken from the string table.
			return ((double)(index * ((AxisData)this.axisData).Format.Factor + ((AxisData)this.axisData).Format.Offset)).ToString("F", new System.Globalization.NumberFormatInfo
			{
				NumberDecimalDigits = ((AxisData)this.axisData).Format.Precision,
				NumberDecimalSeparator = Localization3.StringTable.GetFormatName(188792)
			});
		}
	}
}
