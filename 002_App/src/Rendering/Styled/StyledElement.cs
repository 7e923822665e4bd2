/*
 * Wraps a single background object and joins it to a render element: style, back color, brush info
 * and outline info are forwarded to it, and drawing and background layout combine the base class's
 * result with the background's. The forwarding goes through static helpers that cast the same
 * object to several types, a styled background panel, a content element, a drawable and a
 * background layout, so whatever is stored must be all of them. Copies clone the background when
 * it is a CellValue and share it otherwise.
 */
#pragma warning disable
using System;

namespace Rendering.Styled
{
	using System.Windows.Forms;
	using System.Drawing.Drawing2D;
	using System.Drawing.Text;
	using System.Drawing.Imaging;
	using System.Runtime.Serialization.Formatters;
	using System.Security.Cryptography;
	using System.Data.SqlClient;
	using System.Linq.Expressions;
	using System.Xml.Schema;
	using System.Windows.Media;
	using System.Xml.XPath;
	using System.Resources;
	using System.Security.Permissions;
	using System.Xml.Serialization;
	using System.Security.Cryptography.X509Certificates;
	using System.Windows;
	using System.Drawing;
	[System.Serializable]
	public partial class StyledElement : Rendering.Core.RenderElementBase
	{
		/// <summary>
		/// Every property and override below works on this object; none of the forwarding helpers
		/// checks it for null, so a null background makes each of them throw
		/// NullReferenceException.
		/// </summary>
		private object background;
		
		#region Methods

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override object Clone()
		{
			// Goes through the copy constructor, so whether the clone gets its own background
			// depends on the CellValue test there.
			return new StyledElement(this);
		}

		#endregion Methods
		
		#region Properties

		public override global::ButtonStyle Style
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return base.Style;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				// The base style is set first, so if forwarding to the background throws, the
				// element keeps the new style while the background keeps the old one.
				base.Style = value;
				SetStyleOf(background, value);
			}
		}

		public System.Drawing.Color BackColor
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				// Back color lives only on the background; this element keeps no copy, so the
				// getter always reflects the background's current value.
				return GetBackColorOf(background);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				SetBackColorOf(background, value);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public global::Ui.Controls.BrushInfo GetBrushInfo()
		{
			// BrushInfo maps onto the background's display mode, and OutlineInfo below onto its
			// content box, through GetDisplayMode/SetDisplayMode and GetContentBox/SetContentBox.
			return GetBrushInfoOf(background);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public void SetBrushInfo(global::Ui.Controls.BrushInfo value)
		{
			SetBrushInfoOf(background, value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public App.Borders.CellBorder GetOutlineInfo()
		{
			return GetOutlineInfoOf(background);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public void SetOutlineInfo(App.Borders.CellBorder value)
		{
			SetOutlineInfoOf(background, value);
		}
		#endregion Properties
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void OnDraw(GraphicsScopes.GraphicsScope scope, System.Drawing.RectangleF bounds)
		{
			// Base drawing runs first and the background is drawn afterwards over the same bounds,
			// so the background paints on top of whatever the base drew.
			base.OnDraw (scope, bounds);
			DrawOn(background, scope, bounds);
		}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override System.Drawing.RectangleF GetBackgroundContentRectangle(global::Measuring.MeasureContext context, System.Drawing.RectangleF bounds)
		{
			// The base class adjusts the bounds first and the background receives that result, so
			// both adjustments add up in that order.
			bounds = base.GetBackgroundContentRectangle (context, bounds);
			return GetContentRectangleOf(background, context, bounds);
		}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override System.Drawing.SizeF GetBackgroundExtent(global::Measuring.MeasureContext context, System.Drawing.SizeF extent)
		{
			// The order is reversed from the content rectangle: the background adjusts the extent
			// first and the base class then adjusts that result.
			extent = GetExtentOf(background, context, extent);
			return base.GetBackgroundExtent (context, extent);
		}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object CloneTarget(object target)
                {
                        // Returns whatever the background's own Clone produces, reached through
                        // the drawable contract rather than ICloneable.
                        return ((global::GraphicsScopes.IDrawable)target).Clone();
                }
/// <summary>
/// Sets the style on the background through its content-element base, so the background holds the
/// same style value the element stores.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetStyleOf(object target, global::ButtonStyle style)
                {
                        ((global::Styling3.ContentElement)target).Style = style;
                }
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static System.Drawing.Color GetBackColorOf(object target)
                {
                        // Requires the background to be a StyledBackgroundPanel; any other type
                        // throws InvalidCastException, as in the other panel helpers.
                        return ((Ui.Controls.StyledBackgroundPanel)target).BackColor;
                }
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetBackColorOf(object target, System.Drawing.Color color)
                {
                        ((Ui.Controls.StyledBackgroundPanel)target).BackColor = color;
                }
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static global::Ui.Controls.BrushInfo GetBrushInfoOf(object target)
                {
                        return ((Ui.Controls.StyledBackgroundPanel)target).GetDisplayMode();
                }
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetBrushInfoOf(object target, global::Ui.Controls.BrushInfo brushInfo)
                {
                        ((Ui.Controls.StyledBackgroundPanel)target).SetDisplayMode(brushInfo);
                }
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static App.Borders.CellBorder GetOutlineInfoOf(object target)
                {
                        return ((Ui.Controls.StyledBackgroundPanel)target).GetContentBox();
                }
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetOutlineInfoOf(object target, App.Borders.CellBorder border)
                {
                        ((Ui.Controls.StyledBackgroundPanel)target).SetContentBox(border);
                }
/// <summary>
/// Draws the background through the drawable contract with the scope and bounds passed on unchanged
/// from OnDraw.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void DrawOn(object target, object scope, System.Drawing.RectangleF bounds)
                {
                        ((global::GraphicsScopes.IDrawable)target).Draw((GraphicsScopes.GraphicsScope)scope, bounds);
                }
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static System.Drawing.RectangleF GetContentRectangleOf(object target, object context, System.Drawing.RectangleF bounds)
                {
                        // Requires the background to also be a BackgroundLayout, a separate cast
                        // from the panel and drawable ones above.
                        return ((global::BackgroundLayout2.BackgroundLayout)target).GetBackgroundContentRectangle((global::Measuring.MeasureContext)context, bounds);
                }
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static System.Drawing.SizeF GetExtentOf(object target, object context, System.Drawing.SizeF extent)
                {
                        return ((global::BackgroundLayout2.BackgroundLayout)target).GetBackgroundExtent((global::Measuring.MeasureContext)context, extent);
                }
	public StyledElement()
	{
	}

	/// <summary>
	/// Chains to the RenderElementBase copy constructor for inherited state before copying the
	/// background.
	/// </summary>
	public StyledElement(StyledElement other) : base(other)
	{
		// Only a CellValue background is cloned, through ICloneable, so it must implement both;
		// any other background is shared, so setting BackColor on the copy would also change the
		// original.
		background = other.background is global::Drawing.Anchoring.CellValue ? ((System.ICloneable)other.background).Clone() : other.background;
	}
}
}
#pragma warning restore
