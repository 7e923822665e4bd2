/*
 * Paints a rectangle with a linear gradient defined by a start color, an end color, an angle in
 * degrees and optional blend factor and position arrays. Drawing takes one of three paths: nothing
 * when both colors are Color.Empty, a solid fill with a cached brush when the colors are equal, or
 * a LinearGradientBrush, optionally carrying a custom Blend, that is disposed after the fill.
 * Drawing reads every value through the static object-typed helpers, which cast and call the
 * virtual getters, so a getter override changes what is painted. Clone goes through the copy
 * constructor, which shares the blend arrays with its source.
 */
#pragma warning disable
using System;

namespace Rendering.Gradients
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
	public partial class GradientBackground : global::GraphicsScopes.IDrawable
	{
		/// <summary>
		/// Color.Empty here means no color is set; OnDraw skips drawing only when both the start
		/// and the end color are Empty.
		/// </summary>
		private System.Drawing.Color startColor;
		private System.Drawing.Color endColor;
		/// <summary>
		/// Gradient direction in degrees, passed unchanged to LinearGradientBrush, which measures
		/// it clockwise from the x-axis; 0 runs left to right across the bounds.
		/// </summary>
		private float angle;
		/// <summary>
		/// Held as object but written as float[] by SetBlendFactors and read back with a float[]
		/// cast; it must pair one-to-one in length with blendPositions for the blend to be used.
		/// </summary>
		private object blendFactors;
		private object blendPositions;

		#region Properties

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public virtual System.Drawing.Color GetStartColor()
		{
			return startColor;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public virtual void SetStartColor(System.Drawing.Color value)
		{
			startColor = value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected virtual bool HasStartColor()
		{
			// True for any color other than Color.Empty; because Color equality also compares name
			// and state, a transparent color built with Color.FromArgb(0) still counts as set.
			return IsDifferentColor(GetStartColorOf(this), System.Drawing.Color.Empty);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public virtual System.Drawing.Color GetEndColor()
		{
			return endColor;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public virtual void SetEndColor(System.Drawing.Color value)
		{
			endColor = value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected virtual bool HasEndColor()
		{
			return IsDifferentColor(GetEndColorOf(this), System.Drawing.Color.Empty);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public virtual float GetAngle()
		{
			return angle;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public virtual void SetAngle(float value)
		{
			angle = value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected virtual bool HasAngle()
		{
			// Exact float comparison: any non-zero angle, even 0.0001, counts as set, while -0f
			// compares equal to 0f and counts as unset.
			return !(GetAngleOf(this) == 0f);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public virtual float[] GetBlendFactors()
		{
			return (float[])blendFactors;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public virtual void SetBlendFactors(float[] value)
		{
			blendFactors = value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected virtual bool HasBlendFactors()
		{
			// Null is the only unset state; an empty array counts as set.
			return !(GetBlendFactorsOf(this) == null);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public virtual float[] GetBlendPositions()
		{
			return (float[])blendPositions;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public virtual void SetBlendPositions(float[] value)
		{
			blendPositions = value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected virtual bool HasBlendPositions()
		{
			return !(GetBlendPositionsOf(this) == null);
		}

		#endregion Properties
/// <summary>
/// The bounds serve as both the gradient rectangle and the fill area, so the start color sits at
/// one edge of bounds and the end color at the opposite edge along the angle.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void OnDraw(GraphicsScopes.GraphicsScope scope, System.Drawing.RectangleF bounds)
		{
			System.Drawing.SolidBrush solidBrush = default;
			System.Drawing.Drawing2D.LinearGradientBrush gradientBrush = default;
			System.Drawing.Drawing2D.Blend blend = default;
			// Both colors Empty means there is nothing to paint. If only one is Empty the gradient
			// still runs, toward Color.Empty, whose ARGB value is zero, so Red to Empty fades from
			// opaque red to fully transparent black.
			if (!IsDifferentColor(GetStartColorOf(this), System.Drawing.Color.Empty) && !IsDifferentColor(GetEndColorOf(this), System.Drawing.Color.Empty))
			{
				return;
			}
			// Equal colors would give a flat gradient, so a solid brush is used instead; equality
			// is Color ==, so Color.Red and Color.FromArgb(255, 0, 0) differ and take the gradient
			// path.
			if (IsSameColor(GetStartColorOf(this), GetEndColorOf(this)))
			{
				// The solid brush comes from the cache returned by the scope's Buffer() and is not
				// disposed here, unlike the gradient brush, which this method creates itself.
				solidBrush = (System.Drawing.SolidBrush)CreateBrushFor(GetPaintGraphics(scope), GetStartColorOf(this));
				FillRectangleOn(GetPaintSurface(scope), solidBrush, bounds);
				return;
			}
			// Built before the try block, so if the constructor throws, as GDI+ does for bounds
			// with zero width or height, there is nothing to dispose.
			gradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(bounds, GetStartColorOf(this), GetEndColorOf(this), GetAngleOf(this));
			try
			{
				// The custom blend is used only when both arrays exist and have the same length;
				// otherwise the brush keeps its default even blend. Example: 3 factors with 2
				// positions are ignored without error.
				if (GetBlendFactorsOf(this) != null && GetBlendPositionsOf(this) != null && ((System.Array)GetBlendFactorsOf(this)).Length == ((System.Array)GetBlendPositionsOf(this)).Length)
				{
					// Each factor is the share of the end color at the matching position,
					// positions running from 0 to 1 across the gradient; factors {0, 1, 0} at
					// positions {0, 0.5, 1} put the end color in the middle and the start color at
					// both edges. GDI+ requires the positions to begin at 0 and end at 1.
					blend = new System.Drawing.Drawing2D.Blend();
					ApplyFactorsToBlend(blend, GetBlendFactorsOf(this));
					ApplyPositionsToBlend(blend, GetBlendPositionsOf(this));
					// Assigned only after both arrays are on the Blend, because the brush takes
					// the blend values at the moment of assignment.
					ApplyBlendToBrush(gradientBrush, blend);
				}
				FillRectangleOn(GetPaintSurface(scope), gradientBrush, bounds);
			}
			finally
			{
				// Disposes the GDI+ brush on every exit, including a throw from the Blend setter
				// or from the fill.
				if (gradientBrush != null) DisposeObject(gradientBrush);
			}
		}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override System.Drawing.SizeF OnMeasureContent(global::Measuring.MeasureContext context, System.Drawing.SizeF available)
		{
			// Contributes no content size; the gradient simply fills whatever bounds OnDraw is
			// given.
			return System.Drawing.SizeF.Empty;
		}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override object Clone()
		{
			// Returns a new GradientBackground built by the copy constructor, so the result shares
			// the blend arrays with this instance.
			return new GradientBackground(this);
		}
/// <summary>
/// The static helpers below take object and cast to GradientBackground, so passing another type
/// throws InvalidCastException and passing null throws NullReferenceException at the call.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetStartColorOf(object target, System.Drawing.Color color)
                {
                        ((GradientBackground)target).SetStartColor(color);
                }
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetEndColorOf(object target, System.Drawing.Color color)
                {
                        ((GradientBackground)target).SetEndColor(color);
                }
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetAngleOf(object target, float value)
                {
                        ((GradientBackground)target).SetAngle(value);
                }
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static System.Drawing.Color GetStartColorOf(object target)
                {
                        return ((GradientBackground)target).GetStartColor();
                }
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static System.Drawing.Color GetEndColorOf(object target)
                {
                        return ((GradientBackground)target).GetEndColor();
                }
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static float GetAngleOf(object target)
                {
                        return ((GradientBackground)target).GetAngle();
                }
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object GetBlendFactorsOf(object target)
                {
                        return ((GradientBackground)target).GetBlendFactors();
                }
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetBlendFactorsOf(object target, object factors)
                {
                        ((GradientBackground)target).SetBlendFactors((float[])factors);
                }
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object GetBlendPositionsOf(object target)
                {
                        return ((GradientBackground)target).GetBlendPositions();
                }
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetBlendPositionsOf(object target, object positions)
                {
                        ((GradientBackground)target).SetBlendPositions((float[])positions);
                }
/// <summary>
/// Negation of IsSameColor; both use Color == rather than comparing ToArgb() values.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static bool IsDifferentColor(System.Drawing.Color first, System.Drawing.Color second)
                {
                        return !(first == second);
                }
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static bool IsSameColor(System.Drawing.Color first, System.Drawing.Color second)
                {
                        return first == second;
                }
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object GetPaintGraphics(object scope)
                {
                        // Buffer() supplies the object that CreateBrushFor casts to a brush cache,
                        // while Graphics() below supplies the surface that is actually filled.
                        return ((GraphicsScopes.GraphicsScope)scope).Buffer();
                }
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object CreateBrushFor(object cache, System.Drawing.Color color)
                {
                        return ((BrushCache.BrushCache2)cache).GetBrush(color);
                }
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object GetPaintSurface(object scope)
                {
                        return ((GraphicsScopes.GraphicsScope)scope).Graphics();
                }
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void FillRectangleOn(object graphics, object brush, System.Drawing.RectangleF bounds)
                {
                        ((System.Drawing.Graphics)graphics).FillRectangle((System.Drawing.Brush)brush, bounds);
                }
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void ApplyFactorsToBlend(object blend, object factors)
                {
                        ((System.Drawing.Drawing2D.Blend)blend).Factors = (float[])factors;
                }
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void ApplyPositionsToBlend(object blend, object positions)
                {
                        ((System.Drawing.Drawing2D.Blend)blend).Positions = (float[])positions;
                }
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void ApplyBlendToBrush(object brush, object blend)
                {
                        ((System.Drawing.Drawing2D.LinearGradientBrush)brush).Blend = (System.Drawing.Drawing2D.Blend)blend;
                }
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void DisposeObject(object target)
                {
                        ((System.IDisposable)target).Dispose();
                }
	public GradientBackground()
	{
	}

	/// <summary>
	/// Copy constructor used by Clone; it passes the source to the base class before copying the
	/// five fields.
	/// </summary>
	public GradientBackground(GradientBackground other) : base(other)
	{
		startColor = other.startColor;
		endColor = other.endColor;
		angle = other.angle;
		// Only array references are copied, which keeps factors and positions paired; setting a
		// new array on one instance later does not affect the other, but editing elements of a
		// shared array does.
		blendFactors = other.blendFactors;
		blendPositions = other.blendPositions;
	}
}
}
#pragma warning restore
