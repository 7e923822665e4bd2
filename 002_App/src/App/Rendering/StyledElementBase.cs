/*
 * Abstract base for drawable, cloneable cell elements that carry a ButtonState2 style in a virtual
 * Style property. The copy constructor takes the style from another instance, and the style is
 * written out only when it is not Normal.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using App.Styling;
using Drawing.Anchoring;
using GraphicsScopes;

namespace App.Rendering
{
	[Serializable]
	public abstract class StyledElementBase : IDrawable, IStyledItem, CellValue, ICloneable
	{
		private ButtonState2 style;
		public virtual ButtonState2 Style {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return this.style;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				this.style = value;
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual bool ShouldSerializeStyle() {
			// Reads through the virtual Style, so a subclass override is honoured. Hot gives true,
			// and Normal gives false and is left out when serializing.
			return !(GetStyle(this) == ButtonState2.Normal);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static ButtonState2 GetStyle(object element) {
			return ((StyledElementBase)element).Style;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetStyle(object element, ButtonState2 value) {
			((StyledElementBase)element).Style = value;
		}
		protected StyledElementBase()
		{
		}

		protected StyledElementBase(StyledElementBase other) : base(other)
		{
			style = other.style;
		}
	}
}
