/*
 * Draws and measures a text element's string through WinForms TextRenderer, with one
 * TextFormatFlags value per instance that both paths pass on unchanged. OnDraw and
 * OnMeasureContent read the value, font and color through static helpers that cast their object
 * arguments, so an argument of the wrong runtime type ends in an InvalidCastException. The flags
 * start as NoPrefix, can be changed through SetFormatFlags, and are carried over by the copy
 * constructor that Clone uses.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing;
#pragma warning disable 1591

namespace TextDrawing2
{
	/// <summary>Text element drawn with TextRenderer using configurable format flags.</summary>
	[global::System.Serializable]
	public partial class TextDrawing : TextControls.TextControlBase
	{
		/// <summary>
		/// Flags to control text formatting.
		/// </summary>
		/// <remarks>
		/// The formatting flags are passed to DrawText.
		/// </remarks>
		private global::System.Windows.Forms.TextFormatFlags formatFlags;

		/// <summary>
		/// Creates a clone of this instance.
		/// </summary>
		/// <returns>The cloned instance.</returns>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override object Clone()
		{
			// The copy constructor passes the source to the base constructor first and then copies
			// formatFlags, so a clone draws and measures with the same flags.
			return new TextDrawing(this);
		}

		/// <summary>
		/// Gets the flags to control text formatting.
		/// </summary>
		/// <returns>
		/// The formatting flags passed to DrawText.
		/// </returns>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public virtual global::System.Windows.Forms.TextFormatFlags GetFormatFlags()
		{
			return this.formatFlags;
		}

		/// <summary>
		/// Sets the flags to control text formatting.
		/// </summary>
		/// <param name="a">
		/// The formatting flags passed to DrawText.
		/// </param>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public virtual void SetFormatFlags(global::System.Windows.Forms.TextFormatFlags a)
		{
			this.formatFlags = a;
		}

		/// <summary>
		/// Whether the format flags are anything other than NoPrefix.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected virtual bool ShouldShowPrefix()
		{
			// The test is exact equality: NoPrefix alone gives false, while NoPrefix combined with
			// any other flag, or no flags at all, gives true.
			return TextDrawing.GetFormatFlagsOf(this) != global::System.Windows.Forms.TextFormatFlags.NoPrefix;
		}

		/// <summary>
		/// Draws the text using the formatting rules.
		/// </summary>
		/// <param name="graphics">The graphics access object</param>
		/// <param name="bounds">The bounds of the region</param>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void OnDraw(GraphicsScopes.GraphicsScope graphics, global::System.Drawing.RectangleF bounds)
		{
			// Null or empty text draws nothing; the null check must come first, because
			// GetTextLength casts and reads Length and would throw on null.
			if (TextDrawing.GetValueOf(this) == null || TextDrawing.GetTextLength(TextDrawing.GetValueOf(this)) == 0)
			{
				return;
			}

			// When IsAutoSizeEnabled returns false the text is drawn in the system GrayText color;
			// otherwise the element's ForeColor is used.
			global::System.Drawing.Color color = !this.IsAutoSizeEnabled()
				? TextDrawing.FromKnownColor(global::System.Drawing.KnownColor.GrayText)
				: TextDrawing.GetForeColorOf(this);

			// Bounds are rounded to whole pixels because TextRenderer takes an integer Rectangle,
			// e.g. (0.4, 0.6, 10.7, 3.2) becomes (0, 1, 11, 3).
			TextDrawing.RenderText(TextDrawing.GetDeviceContextOf(graphics), TextDrawing.GetValueOf(this), TextDrawing.GetFontOf(this), TextDrawing.ToRoundedRectangle(bounds), color, TextDrawing.GetFormatFlagsOf(this));
		}

		/// <summary>
		/// Measures the size of the text area.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override global::System.Drawing.SizeF OnMeasureContent(global::Measuring.MeasureContext context, global::System.Drawing.SizeF availableSize)
		{
			global::System.Drawing.Size proposedSize;
			// An availableSize equal to SizeF.Empty (0 by 0) means no constraint, so both
			// dimensions become int.MaxValue and the text is measured unbounded.
			if (!TextDrawing.SizesDiffer(availableSize, global::System.Drawing.SizeF.Empty))
			{
				proposedSize = new global::System.Drawing.Size(int.MaxValue, int.MaxValue);
			}
			else
			{
				// Fractional space is rounded up, and a dimension that is still zero afterwards
				// also means unbounded, e.g. (120.3, 0) becomes (121, 0) and then (121,
				// int.MaxValue).
				proposedSize = TextDrawing.CeilingSize(availableSize);
				if (proposedSize.Width == 0)
				{
					proposedSize.Width = int.MaxValue;
				}
				if (proposedSize.Height == 0)
				{
					proposedSize.Height = int.MaxValue;
				}
			}

			// Unlike OnDraw, measuring does not skip null or empty text; the value is passed to
			// MeasureText as it is.
			return TextDrawing.ToSizeF(TextDrawing.MeasureTextSize(TextDrawing.GetLayoutDeviceContext(context), TextDrawing.GetValueOf(this), TextDrawing.GetFontOf(this), proposedSize, TextDrawing.GetFormatFlagsOf(this)));
		}

		/// <summary>
		/// Assigns the base Value; b must be a string or null, otherwise the cast throws.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetValue6(object a, object b) => ((TextControls.TextControlBase)a).Value = (string)b;

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Windows.Forms.TextFormatFlags GetFormatFlagsOf(object a) => ((TextDrawing)a).GetFormatFlags();

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetFormatFlagsOf(object a, global::System.Windows.Forms.TextFormatFlags b) => ((TextDrawing)a).SetFormatFlags(b);

		/// <summary>
		/// Returned as object; GetTextLength, RenderText and MeasureTextSize cast it back to
		/// string.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetValueOf(object a) => ((TextControls.TextControlBase)a).Value;

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int GetTextLength(object a) => ((string)a).Length;

		/// <summary>
		/// The returned object must implement IDeviceContext, since RenderText casts it to that
		/// interface.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetDeviceContextOf(object a) => ((GraphicsScopes.GraphicsScope)a).Graphics();

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetFontOf(object a) => ((TextControls.TextControlBase)a).Font;

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Drawing.Rectangle ToRoundedRectangle(global::System.Drawing.RectangleF a)
		{
			// Each of X, Y, Width and Height is rounded to the nearest integer on its own.
			return global::System.Drawing.Rectangle.Round(a);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Drawing.Color GetForeColorOf(object a) => ((TextControls.TextControlBase)a).ForeColor;

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void RenderText(object a, object b, object c, global::System.Drawing.Rectangle d, global::System.Drawing.Color e, global::System.Windows.Forms.TextFormatFlags f)
		{
			global::System.Windows.Forms.TextRenderer.DrawText((global::System.Drawing.IDeviceContext)a, (string)b, (global::System.Drawing.Font)c, d, e, f);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Drawing.Color FromKnownColor(global::System.Drawing.KnownColor a)
		{
			return global::System.Drawing.Color.FromKnownColor(a);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool SizesDiffer(global::System.Drawing.SizeF a, global::System.Drawing.SizeF b)
		{
			// Both dimensions are compared exactly, so against SizeF.Empty a tiny size such as
			// 0.001 by 0 counts as different and takes the ceiling branch in OnMeasureContent.
			return a != b;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Drawing.Size CeilingSize(global::System.Drawing.SizeF a)
		{
			// Rounds each dimension up, so 0.1 becomes 1 while 0 stays 0, which is why
			// OnMeasureContent checks for zero afterwards.
			return global::System.Drawing.Size.Ceiling(a);
		}

		/// <summary>
		/// As with drawing, the result must be an IDeviceContext for the cast in MeasureTextSize.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetLayoutDeviceContext(object a) => ((global::Measuring.MeasureContext)a).GetGraphics();

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Drawing.Size MeasureTextSize(object a, object b, object c, global::System.Drawing.Size d, global::System.Windows.Forms.TextFormatFlags e)
		{
			return global::System.Windows.Forms.TextRenderer.MeasureText((global::System.Drawing.IDeviceContext)a, (string)b, (global::System.Drawing.Font)c, d, e);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Drawing.SizeF ToSizeF(global::System.Drawing.Size a)
		{
			return (global::System.Drawing.SizeF)a;
		}
		public TextDrawing()
		{
			// NoPrefix is the default, so an ampersand in the text is drawn literally instead of
			// becoming an underlined mnemonic; ShouldShowPrefix returns false for this default.
			formatFlags = global::System.Windows.Forms.TextFormatFlags.NoPrefix;
		}

		public TextDrawing(TextDrawing other) : base(other)
		{
			// Only the flags are copied here; the base constructor receives other for its own
			// state.
			formatFlags = other.formatFlags;

		}
	}
}
