/*
 * Draws a push-button background with the system visual style when styles are on and the element
 * for the current state is defined, and otherwise hands drawing and layout to a second renderer
 * held in classicRenderer. Setting Style copies the new state to that renderer as well, so either
 * path sees the same state. Drawing, the content rectangle and the extent all apply the same
 * fallback test. A small event-args type carrying one settable item sits alongside.
 */
using System.Runtime.CompilerServices;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using GraphicsScopes;
using GraphicsScopes;
using BackgroundLayout2;
using Measuring;
using StyledControls;

namespace ButtonRendering {
	[Serializable()]
	public partial class ThemedButtonRenderer : StyledElement {
		/// <summary>
		/// Fallback renderer; the code below casts it to StyledElement, IDrawable and
		/// BackgroundLayout, so it must be all three.
		/// </summary>
		private object classicRenderer;

		[MethodImpl (MethodImplOptions.NoInlining)]
		public override object Clone ()
		{
			return new ThemedButtonRenderer(this);
		}
		public override ButtonState2 Style {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get {
				return base.Style;
			}
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				base.Style = value;
				((StyledElement)classicRenderer).Style = value;
			}
		}
		[MethodImpl (MethodImplOptions.NoInlining)]
		protected VisualStyleElement GetElement ()
		{
			// Maps the state to a push-button element; any other state, including Focused, falls
			// through to Normal.
			if (Style == ButtonState2.Hot) {
				return VisualStyleElement.Button.PushButton.Hot;
			}
			if (Style == ButtonState2.Pressed) {
				return VisualStyleElement.Button.PushButton.Pressed;
			}
			if (Style == ButtonState2.Disabled) {
				return VisualStyleElement.Button.PushButton.Disabled;
			}
			if (Style == ButtonState2.Default) {
				return VisualStyleElement.Button.PushButton.Default;
			}
			return VisualStyleElement.Button.PushButton.Normal;
		}
		[MethodImpl (MethodImplOptions.NoInlining)]
		protected VisualStyleRenderer CreateRenderer (VisualStyleElement element)
		{
			return new VisualStyleRenderer(element);
		}
		[MethodImpl (MethodImplOptions.NoInlining)]
		protected override void OnDraw (GraphicsScope scope, RectangleF bounds)
		{
			base.OnDraw (scope, bounds);
			if (!Application.RenderWithVisualStyles || !VisualStyleRenderer.IsElementDefined (GetElement ())) {
				((IDrawable)classicRenderer).Draw (scope, bounds);
				return;
			}
			CreateRenderer (GetElement ()).DrawBackground (scope.Graphics (), Rectangle.Round (bounds));
			// Only the Focused state adds a focus rectangle, drawn inside the content rectangle so
			// it sits within the themed border; the measure context is disposed in finally.
			if (Style != ButtonState2.Focused) {
				return;
			}
			MeasureContext context = new MeasureContext (scope);
			try {
				ControlPaint.DrawFocusRectangle (scope.Graphics (), Rectangle.Round (GetBackgroundContentRectangle (context, bounds)));
			} finally {
				if (context != null) {
					((IDisposable)context).Dispose ();
				}
			}
		}
		[MethodImpl (MethodImplOptions.NoInlining)]
		public override RectangleF GetBackgroundContentRectangle (MeasureContext context, RectangleF bounds)
		{
			// The base adjustment runs first, and the themed or classic renderer narrows its
			// result further.
			bounds = base.GetBackgroundContentRectangle (context, bounds);
			if (!Application.RenderWithVisualStyles || !VisualStyleRenderer.IsElementDefined (GetElement ())) {
				return ((BackgroundLayout)classicRenderer).GetBackgroundContentRectangle (context, bounds);
			}
			return CreateRenderer (GetElement ()).GetBackgroundContentRectangle (context.GetGraphics (), Rectangle.Round (bounds));
		}
		[MethodImpl (MethodImplOptions.NoInlining)]
		public override SizeF GetBackgroundExtent (MeasureContext context, SizeF size)
		{
			if (!Application.RenderWithVisualStyles || !VisualStyleRenderer.IsElementDefined (GetElement ())) {
				size = ((BackgroundLayout)classicRenderer).GetBackgroundExtent (context, size);
			} else {
				// The float size is rounded up, so 10.3 x 5.2 becomes an 11 x 6 rectangle at the
				// origin; the base extent is then applied to the result, the reverse of the order
				// used for the content rectangle.
				Rectangle contentBounds = new Rectangle (new Point (0, 0), Size.Ceiling (size));
				size = CreateRenderer (GetElement ()).GetBackgroundExtent (context.GetGraphics (), contentBounds).Size;
			}
			return base.GetBackgroundExtent (context, size);
		}
		public ThemedButtonRenderer()
		{
		}

		public ThemedButtonRenderer(ThemedButtonRenderer other) : base(other)
		{
			// Clones the fallback renderer only when it is a CellValue; otherwise both copies
			// share one instance, so a Style set on either also reaches the renderer the other
			// uses.
			classicRenderer = other.classicRenderer is global::Drawing.Anchoring.CellValue ? ((System.ICloneable)other.classicRenderer).Clone() : other.classicRenderer;
		}
	}
}

namespace Events {
	/// <summary>
	/// Event data carrying one item of any type; the item can be replaced after construction.
	/// </summary>
	public class ItemEventArgs : EventArgs {
		private object item;

		public object Item {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get {
				return item;
			}
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				item = value;
			}
		}
		[MethodImpl (MethodImplOptions.NoInlining)]
		public ItemEventArgs (object item)
		{
			this.item = item;
		}
	}
}
