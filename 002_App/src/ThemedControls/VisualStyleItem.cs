/*
 * Paints and measures a column-header-item background, using the Windows visual style renderer
 * when styles are on and the header element for the current button state is defined, and otherwise
 * handing drawing and measuring to an inner element object. Drawing and both measuring methods
 * repeat the same check, so all three take the same path for a given style and system state. The
 * Style setter copies each new style onto the inner element, keeping the fallback in the same
 * state as the themed path. The helpers each wrap one cast and one call, and all take untyped
 * arguments.
 */
using GraphicsScopes;
using GraphicsScopes;
using Measuring;
using Styling3;
using BackgroundLayout2;
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
namespace ThemedControls
{
[Serializable()]
public partial class VisualStyleItem : ContentElement
	{
		/// <summary>
		/// Must be usable as the Styling3 content element, the drawable and the background layout
		/// that the helpers cast it to; any of those casts throws if it is not.
		/// </summary>
		private object innerElement;

		/// <summary>
		/// Copies through the copy constructor, so the inner element follows that constructor's
		/// rule.
		/// </summary>
		public override object Clone()
		{
			return new VisualStyleItem(this);
		}
		public override ButtonStyle Style
		{
			get { return base.Style; }
			// Sets the base style first, which GetElement later reads, then mirrors the value onto
			// the inner element.
			set
			{
				base.Style = value;
				SetStyle3(this.innerElement, value);
			}
		}
		/// <summary>
		/// Maps the state read back from this item to a header item part: Hot gives the hot part,
		/// Down gives the pressed part, and any other value gives the normal part.
		/// </summary>
		protected VisualStyleElement GetElement()
		{
			VisualStyleElement a;
			ButtonStyle c = GetStyle2(this);
			switch (c)
			{
				case ButtonStyle.Hot:
					{
						a = (VisualStyleElement)GetHeaderHotElement();
						break;
					}

				case ButtonStyle.Down:
					{
						a = (VisualStyleElement)GetHeaderPressedElement();
						break;
					}

				default:
					{
						a = (VisualStyleElement)GetHeaderNormalElement();
						break;
					}
			}

			return a;
		}

		protected VisualStyleRenderer CreateRenderer(VisualStyleElement a)
		{
			return new VisualStyleRenderer(a);
		}
		/// <summary>
		/// The base drawing runs first, so the background here is painted after it.
		/// </summary>
		protected override void OnDraw(GraphicsScope a, RectangleF b)
		{
			base.OnDraw(a, b);
			if (AreVisualStylesEnabled() && HasElement(GetElement()))
			{
				// The float bounds are rounded per field before the renderer draws, e.g. (0.4,
				// 0.6, 10.4, 20.2) becomes (0, 1, 10, 20).
				DrawBackground4(CreateRenderer(GetElement()), GetGraphics(a), RoundToRectangle(b));
			}
			else
			{
				DrawItem(this.innerElement, a, b);
			}
		}

		public override RectangleF GetBackgroundContentRectangle(MeasureContext a, RectangleF b)
		{
			RectangleF c;
			// The base narrows the bounds before either path computes the content area.
			b = base.GetBackgroundContentRectangle(a, b);
			if (AreVisualStylesEnabled() && HasElement(GetElement()))
			{
				// The renderer returns an integer rectangle, which is widened back to floats.
				c = ToRectangleF(GetContentRectangle(CreateRenderer(GetElement()), GetBackgroundInfo(a), RoundToRectangle(b)));
			}
			else
			{
				c = GetBaseContentRectangle(this.innerElement, a, b);
			}

			return c;
		}

		public override SizeF GetBackgroundExtent(MeasureContext a, SizeF b)
		{
			if (AreVisualStylesEnabled() && HasElement(GetElement()))
			{
				// Rounds the size up so the renderer is not asked for less room than requested,
				// e.g. 10.2 by 5.7 gives an 11 by 6 rectangle at the origin.
				Rectangle c = new Rectangle(new Point(0, 0), ToCeilingSize(b));
				Rectangle f = GetExtent(CreateRenderer(GetElement()), GetBackgroundInfo(a), c);
				b = ToSizeF(f.Size);
			}
			else
			{
				b = GetBaseExtent(this.innerElement, a, b);
			}

			// Unlike the content rectangle, the base adjustment is applied after the themed or
			// inner extent.
			return base.GetBackgroundExtent(a, b);
		}

		#region "Helpers"

		/// <summary>
		/// Each helper is kept as its own call and never inlined.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetStyle3(object a, ButtonStyle b)
		{
			((Styling3.ContentElement)a).Style = b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static ButtonStyle GetStyle2(object a)
		{
			return ((Styling3.ContentElement)a).Style;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetHeaderHotElement()
		{
			return VisualStyleElement.Header.Item.Hot;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetHeaderPressedElement()
		{
			return VisualStyleElement.Header.Item.Pressed;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetHeaderNormalElement()
		{
			return VisualStyleElement.Header.Item.Normal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool AreVisualStylesEnabled()
		{
			return Application.RenderWithVisualStyles;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool HasElement(object a)
		{
			return VisualStyleRenderer.IsElementDefined((VisualStyleElement)a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetGraphics(object a)
		{
			return ((GraphicsScope)a).Graphics();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Rectangle RoundToRectangle(RectangleF a)
		{
			return Rectangle.Round(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DrawBackground4(object a, object b, Rectangle c)
		{
			((VisualStyleRenderer)a).DrawBackground((System.Drawing.IDeviceContext)b, c);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DrawItem(object a, object b, RectangleF c)
		{
			((global::GraphicsScopes.IDrawable)a).Draw((GraphicsScope)b, c);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetBackgroundInfo(object a)
		{
			return ((MeasureContext)a).GetDeviceContext();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Rectangle GetContentRectangle(object a, object b, Rectangle c)
		{
			return ((VisualStyleRenderer)a).GetBackgroundContentRectangle((System.Drawing.IDeviceContext)b, c);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RectangleF ToRectangleF(Rectangle a)
		{
			return (RectangleF)(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RectangleF GetBaseContentRectangle(object a, object b, RectangleF c)
		{
			return ((global::BackgroundLayout2.BackgroundLayout)a).GetBackgroundContentRectangle((global::Measuring.MeasureContext)b, c);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Size ToCeilingSize(SizeF a)
		{
			return Size.Ceiling(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Rectangle GetExtent(object a, object b, Rectangle c)
		{
			return ((VisualStyleRenderer)a).GetBackgroundExtent((System.Drawing.IDeviceContext)b, c);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static SizeF ToSizeF(Size a)
		{
			return (SizeF)(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static SizeF GetBaseExtent(object a, object b, SizeF c)
		{
			return ((global::BackgroundLayout2.BackgroundLayout)a).GetBackgroundExtent((MeasureContext)b, c);
		}
		#endregion
		public VisualStyleItem()
		{
			// Default fallback drawn and measured whenever the themed path is not used.
			innerElement = new global::Ui.Controls.StyledBackgroundPanel();
		}

		public VisualStyleItem(VisualStyleItem other) : base(other)
		{
			// A CellValue inner element is cloned; any other is shared by reference between the
			// original and the copy.
			innerElement = other.innerElement is global::Drawing.Anchoring.CellValue ? ((System.ICloneable)other.innerElement).Clone() : other.innerElement;
		}
	}
}
