/*
 * Fills the element's bounds with its back color when one is set, and reports no content size of
 * its own. Clone goes through the copy constructor, which copies the color after the base part of
 * the copy.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using BrushCache;
using GraphicsScopes;

namespace Widgets
{
	[Serializable]
	public partial class FilledElement : global::GraphicsScopes.IDrawable
	{
		private Color backColor;

		public virtual Color BackColor {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return this.backColor;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				this.backColor = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual bool HasBackColor()
		{
			return this.BackColor != Color.Empty;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnDraw(GraphicsScope scope, RectangleF bounds)
		{
			// Color.Empty marks an unset back color, so drawing returns before any brush is
			// fetched.
			if (this.BackColor == Color.Empty)
			{
				return;
			}
			// The brush comes from the scope's buffer cache, keyed by color, and is not disposed
			// here.
			SolidBrush brush = (SolidBrush)((BrushCache2)scope.Buffer()).GetBrush(this.BackColor);
			((Graphics)scope.Graphics()).FillRectangle(brush, bounds);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override SizeF OnMeasureContent(global::Measuring.MeasureContext context, SizeF available)
		{
			// A plain fill has no content of its own to size.
			return SizeF.Empty;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override object Clone()
		{
			return new FilledElement(this);
		}
		public FilledElement()
		{
		}

		public FilledElement(FilledElement other) : base(other)
		{
			backColor = other.backColor;
		}
	}
}
