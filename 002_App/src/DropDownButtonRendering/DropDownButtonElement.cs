/*
 * Draws and measures a combo-box drop-down button from the visual-style theme, choosing the Hot,
 * Pressed, Disabled or Normal part from the current style. If visual styles are off or the theme
 * does not define that part, drawing and measuring go to the object in fallback instead. Setting
 * Style pushes the same value into fallback so both stay in step.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using App.Styling;
using Measuring;
using GraphicsScopes;
using GraphicsScopes;

namespace DropDownButtonRendering
{
	[Serializable]
	public partial class DropDownButtonElement : App.Rendering.StyledElementBase
	{
		/// <summary>
		/// Used whenever themed drawing is unavailable. Style needs it to be a StyledElementBase,
		/// and Draw and Measure need it to be an IDrawable.
		/// </summary>
		private object fallback;
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override object Clone() {
			return new DropDownButtonElement(this);
		}
		public override ButtonState2 Style {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return base.Style;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				base.Style = value;
				// Mirrors the state onto fallback, so fallback drawing shows the same state.
				// fallback must be a StyledElementBase here, or the cast or the null access
				// throws.
				SetBaseStyle(this.fallback, value);
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected VisualStyleElement ResolveElement() {
			// Checked in the order Hot, Pressed, Disabled. Any other value, Normal and Focused
			// included, maps to the Normal part.
			if (GetBaseStyle(this) == ButtonState2.Hot)
			{
				return (VisualStyleElement)GetHotElement();
			}
			if (GetBaseStyle(this) == ButtonState2.Pressed)
			{
				return (VisualStyleElement)GetPressedElement();
			}
			if (GetBaseStyle(this) == ButtonState2.Disabled)
			{
				return (VisualStyleElement)GetDisabledElement();
			}
			return (VisualStyleElement)GetNormalElement();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected VisualStyleRenderer CreateRenderer(VisualStyleElement element) {
			return new VisualStyleRenderer(element);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnDraw(GraphicsScope scope, RectangleF bounds) {
			// VisualStyleRenderer's constructor throws for an undefined element, so this check
			// must pass before CreateRenderer is reached.
			if (!IsRenderingWithVisualStyles() || !IsElementDefined(ResolveElement()))
			{
				DrawItem(fallback, scope, bounds);
				return;
			}
			// Bounds are rounded to whole pixels for the integer Rectangle the renderer takes, for
			// example (1.4, 2.6, 10.7, 8.2) becomes (1, 3, 11, 8).
			DrawBackgroundTo(CreateRenderer(ResolveElement()), GetGraphics(scope), ToRoundedRectangle(bounds));
			// Focused is drawn with the Normal part, with a focus rectangle added on top.
			if (GetBaseStyle(this) == ButtonState2.Focused)
			{
				MeasureContext context = new MeasureContext(scope);
				try
				{
					DrawFocusRect(GetGraphics(scope), ToRoundedRectangle(bounds));
				}
				finally
				{
					// The finally block disposes the context even if DrawFocusRect throws.
					if (context != null)
					{
						DisposeObject(context);
					}
				}
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override SizeF OnMeasureContent(MeasureContext context, SizeF available) {
			// Same test as OnDraw, so measuring and drawing always take the same path.
			if (!IsRenderingWithVisualStyles() || !IsElementDefined(ResolveElement()))
			{
				// Fallback gets an empty minimum and the full available size.
				return MeasureItem(fallback, context, ToSizeF(Size.Empty), available);
			}
			// ThemeSizeType.True asks the theme for the part's actual size. The available size is
			// ignored on this path.
			return ToSizeF(GetPartSizeOf(CreateRenderer(ResolveElement()), GetMeasureTarget(context), ThemeSizeType.True));
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetBaseStyle(object element, ButtonState2 value) {
			((App.Rendering.StyledElementBase)element).Style = value;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static ButtonState2 GetBaseStyle(object element) {
			return ((App.Rendering.StyledElementBase)element).Style;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetHotElement() {
			return VisualStyleElement.ComboBox.DropDownButton.Hot;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPressedElement() {
			return VisualStyleElement.ComboBox.DropDownButton.Pressed;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDisabledElement() {
			return VisualStyleElement.ComboBox.DropDownButton.Disabled;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetNormalElement() {
			return VisualStyleElement.ComboBox.DropDownButton.Normal;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsRenderingWithVisualStyles() {
			return Application.RenderWithVisualStyles;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsElementDefined(object element) {
			return VisualStyleRenderer.IsElementDefined((VisualStyleElement)element);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetGraphics(object scope) {
			return ((GraphicsScope)scope).Graphics();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Rectangle ToRoundedRectangle(RectangleF bounds) {
			return Rectangle.Round(bounds);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DrawBackgroundTo(object renderer, object deviceContext, Rectangle bounds) {
			((VisualStyleRenderer)renderer).DrawBackground((IDeviceContext)deviceContext, bounds);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DrawFocusRect(object graphics, Rectangle bounds) {
			ControlPaint.DrawFocusRectangle((Graphics)graphics, bounds);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DisposeObject(object disposable) {
			((IDisposable)disposable).Dispose();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DrawItem(object drawable, object scope, RectangleF bounds) {
			((IDrawable)drawable).Draw((GraphicsScope)scope, bounds);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMeasureTarget(object context) {
			return ((MeasureContext)context).GetGraphics();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Size GetPartSizeOf(object renderer, object deviceContext, ThemeSizeType sizeType) {
			return ((VisualStyleRenderer)renderer).GetPartSize((IDeviceContext)deviceContext, sizeType);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static SizeF ToSizeF(Size size) {
			return (SizeF)size;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static SizeF MeasureItem(object drawable, object context, SizeF minimum, SizeF available) {
			return ((IDrawable)drawable).Measure((MeasureContext)context, minimum, available);
		}
		public DropDownButtonElement()
		{
		}

		public DropDownButtonElement(DropDownButtonElement other) : base(other)
		{
			// fallback is cloned only when it is a CellValue, giving the copy its own instance.
			// Otherwise the reference is shared, and null stays null.
			fallback = other.fallback is global::Drawing.Anchoring.CellValue ? ((System.ICloneable)other.fallback).Clone() : other.fallback;
		}
	}
}
