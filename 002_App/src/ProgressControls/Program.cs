/*
 * Draws a horizontal progress bar. Its background, progress band, percentage text and caption are
 * all painted in OnPaintBackground. The constructor fills the colour, range, value and font fields
 * through their setters, and each repaint reads them back through the getters. A frame is composed
 * in an offscreen bitmap: a gradient track, a one-pixel border, a second gradient band sized by
 * GetFillWidth, the centred percentage from GetPercentText and a left-aligned caption. The bitmap
 * is then copied to the screen in one call. The static helpers cast their object arguments to the
 * drawing types they need and forward to them.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ProgressControls;

public partial class GradientProgressBar : Panel
{
	/// <summary>
	/// Stored exactly as given, with no check against minimum or maximum, so the band width and
	/// percentage follow whatever value was set.
	/// </summary>
	private int currentValue;

	private Color borderColor;

	/// <summary>
	/// This pair paints the whole client area as the track, despite the "fill" name; the "back"
	/// pair paints only the progress band.
	/// </summary>
	private Color fillStartColor;

	private Color fillEndColor;

	private Color backStartColor;

	private Color backEndColor;

	/// <summary>
	/// Maximum minus minimum is the divisor in both GetPercentText and GetFillWidth, so every
	/// scaled quantity depends on this difference.
	/// </summary>
	private int maximum;

	private int minimum;

	private string caption;

	private string description;

	/// <summary>
	/// Used only for the caption; the percentage text uses the control's own Font.
	/// </summary>
	private Font textFont;

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public Color GetBorderColor()
	{
		return borderColor;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void SetBorderColor(Color a)
	{
		borderColor = a;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public Color GetFillStartColor()
	{
		return fillStartColor;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void SetFillStartColor(Color a)
	{
		fillStartColor = a;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public Color GetFillEndColor()
	{
		return fillEndColor;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void SetFillEndColor(Color a)
	{
		fillEndColor = a;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public Color GetBackStartColor()
	{
		return backStartColor;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void SetBackStartColor(Color a)
	{
		backStartColor = a;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public Color GetBackEndColor()
	{
		return backEndColor;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void SetBackEndColor(Color a)
	{
		backEndColor = a;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public int GetMaximum()
	{
		return maximum;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void SetMaximum(int a)
	{
		maximum = a;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public int GetMinimum()
	{
		return minimum;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void SetMinimum(int a)
	{
		minimum = a;
	}

	/// <summary>
	/// Setting Value does not request a repaint, so the new value appears only at the next repaint.
	/// </summary>
	public int Value
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get
		{
			return currentValue;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set
		{
			currentValue = value;
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public string GetCaption()
	{
		return caption;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void SetCaption(string a)
	{
		caption = a;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public string GetDescription()
	{
		return description;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void SetDescription(string a)
	{
		description = a;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public Font GetTextFont()
	{
		return textFont;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void SetTextFont(Font a)
	{
		textFont = a;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public GradientProgressBar()
	{
		// Runs before any field is assigned.
		RunInitialization();
		ApplyControlStyles(this);
		SetBorderColor(GetDefaultBorderColor());
		// The fill pair is two greys and the back pair is two greens, so the track is grey and the
		// progress band is green.
		SetFillStartColor(MakeColor(64, 64, 64));
		SetFillEndColor(MakeColor(90, 90, 90));
		SetBackStartColor(MakeColor(64, 128, 64));
		SetBackEndColor(MakeColor(90, 160, 90));
		SetMinimum(0);
		SetMaximum(100);
		// With the 0 to 100 range set above, 10 fills a tenth of the inner width and formats 10 as
		// the percentage.
		Value = 10;
		// The table lookup supplies the font family name; the size is 7 points.
		SetTextFont(new Font(Localization3.StringTable.GetFormatName(650), 7f));
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	protected override void OnPaintBackground(PaintEventArgs a)
	{
		using Bitmap bitmap = new Bitmap(GetControlWidth(this), GetControlHeight(this));
		using Graphics g = (Graphics)CreateGraphicsFromImage(bitmap);
		// The gradient runs from the top edge to the bottom edge, so colour varies vertically and
		// stays the same across the width.
		System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(new Point(0, 0), new Point(0, GetControlHeight(this)), GetFillStartColor(), GetFillEndColor());
		FillRect(g, brush, GetClientRectangle(this));
		// DrawRectangle covers width plus one pixels, so taking one off Right and Bottom keeps the
		// outline on the last visible row and column.
		Rectangle rect = new Rectangle(0, 0, GetClientRectangle(this).Right - 1, GetClientRectangle(this).Bottom - 1);
		DrawRect(g, new Pen(new SolidBrush(GetBorderColor())), rect);
		brush = new System.Drawing.Drawing2D.LinearGradientBrush(new Point(0, 0), new Point(0, GetControlHeight(this)), GetBackStartColor(), GetBackEndColor());
		// Starting at 1,1 with height minus 2 keeps the band inside the one-pixel border drawn
		// above.
		rect = new Rectangle(1, 1, GetFillWidth(), GetControlHeight(this) - 2);
		FillRect(g, brush, rect);
		string text = GetPercentText();
		SizeF sizeF = MeasureText(g, text, GetControlFont(this));
		// Width and height are halved in integer arithmetic before the measured text size is
		// subtracted, so an odd dimension drops half a pixel when the text is centred.
		PointF point = new PointF(GetControlWidth(this) / 2 - sizeF.Width / 2f, GetControlHeight(this) / 2 - sizeF.Height / 2f);
		DrawText(g, text, GetControlFont(this), new SolidBrush(GetForeColor(this)), point);
		sizeF = MeasureText(g, GetCaption(), GetTextFont());
		// The caption is placed 5 pixels from the left and centred vertically using its own font's
		// measured height.
		point = new PointF(5f, GetControlHeight(this) / 2 - sizeF.Height / 2f);
		DrawText(g, GetCaption(), GetTextFont(), new SolidBrush(GetForeColor(this)), point);
		// The finished frame is copied in a single draw, so the partly built layers are never
		// shown.
		DrawImageAt(GetPaintGraphics(a), bitmap, default(Point));
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	protected string GetPercentText()
	{
		// This is the percent per unit of Value. For example, with Minimum 0 and Maximum 100 the
		// factor is 1, so Value 10 gives 10. The result scales Value minus Minimum.
		float num = 100f / (float)(GetMaximum() - GetMinimum());
		// The table lookup supplies the format string and the scaled float fills its first
		// placeholder. If Maximum equals Minimum, the float division yields infinity rather than
		// throwing.
		return (string)FormatString(Localization3.StringTable.GetFormatName(666), (object)(num * (float)(Value - GetMinimum())));
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	protected int GetFillWidth()
	{
		// Two pixels are reserved for the left and right border. For example, a width of 202 with
		// range 0 to 100 gives 200 / 100 = 2 pixels per unit, so Value 10 gives a 20-pixel band.
		int num = GetControlWidth(this) - 2;
		float num2 = (float)num / (float)(GetMaximum() - GetMinimum());
		// The cast to int truncates toward zero, so a fractional pixel of progress is dropped.
		return (int)(num2 * (float)(Value - GetMinimum()));
	}

	/// <summary>
	/// The override neither draws nor calls the base, so all visible output comes from
	/// OnPaintBackground.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	protected override void OnPaint(PaintEventArgs a)
	{
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static void RunInitialization()
	{
		Diagnostics2.Bootstrapper.Initialize();
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static Color GetDefaultBorderColor()
	{
		return Color.Silver;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static Color MakeColor(int a, int b, int c)
	{
		return Color.FromArgb(a, b, c);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static int GetControlWidth(object a)
	{
		// Throws InvalidCastException if the argument is not a Control; the other helpers cast in
		// the same way.
		return ((Control)a).Width;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static int GetControlHeight(object a)
	{
		return ((Control)a).Height;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static object CreateGraphicsFromImage(object a)
	{
		return Graphics.FromImage((Image)a);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static Rectangle GetClientRectangle(object a)
	{
		return ((Control)a).ClientRectangle;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static void FillRect(object a, object b, Rectangle c)
	{
		((Graphics)a).FillRectangle((Brush)b, c);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static void DrawRect(object a, object b, Rectangle c)
	{
		((Graphics)a).DrawRectangle((Pen)b, c);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static object GetControlFont(object a)
	{
		return ((Control)a).Font;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static SizeF MeasureText(object a, object b, object c)
	{
		return ((Graphics)a).MeasureString((string)b, (Font)c);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static Color GetForeColor(object a)
	{
		return ((Control)a).ForeColor;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static void DrawText(object a, object b, object c, object d, PointF e)
	{
		((Graphics)a).DrawString((string)b, (Font)c, (Brush)d, e);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static object GetPaintGraphics(object a)
	{
		return ((PaintEventArgs)a).Graphics;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static void DrawImageAt(object a, object b, Point c)
	{
		((Graphics)a).DrawImage((Image)b, c);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static object FormatString(object a, object b)
	{
		return string.Format((string)a, b);
	}
	internal static void ApplyControlStyles(object a) { }
}
