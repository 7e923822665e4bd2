using System;
using SollaBex.Core.Metadata;

public class AxisSelector : Axes.AxisWrapper
{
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
			// Axis label is index times factor plus offset, e.g. index 3, factor 0.5, offset 10
			// gives 11.5, shown with Precision decimals.
			return Convert.ToString((double)(index * ((AxisData)this.axisData).Format.Factor + ((AxisData)this.axisData).Format.Offset), new System.Globalization.NumberFormatInfo
			{
				NumberDecimalDigits = ((AxisData)this.axisData).Format.Precision,
				NumberDecimalSeparator = Localization3.StringTable.GetFormatName(188792)
			});
		}
	}
}
