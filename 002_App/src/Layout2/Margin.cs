using System;
using System.Drawing;
using Localization3;
using Rendering;

namespace Layout2
{
	/// <summary>
	/// Represents the margins of a widget, where each side may hold NaN to indicate that the value is not specified.
	/// </summary>
	[Serializable]
	public class Margin : ICloneable, IComparable
	{
		/// <summary>The margin on the right.</summary>
		[System.ComponentModel.DefaultValue(float.NaN)]
		public float RightMargin=float.NaN;

		/// <summary>The margin on the left.</summary>
		[System.ComponentModel.DefaultValue(float.NaN)]
		public float LeftMargin=float.NaN;

		/// <summary>Whether the content is centred horizontally instead of being placed by the left and right values.</summary>
		[System.ComponentModel.DefaultValue(false)]
		public bool IsVisible;

		/// <summary>The margin on the top.</summary>
		[System.ComponentModel.DefaultValue(float.NaN)]
		public float TopMargin=float.NaN;

		/// <summary>The margin on the bottom.</summary>
		[System.ComponentModel.DefaultValue(float.NaN)]
		public float BottomMargin=float.NaN;

		/// <summary>Whether the content is centred vertically instead of being placed by the top and bottom values.</summary>
		[System.ComponentModel.DefaultValue(false)]
		public bool KeepSize;

		/// <summary>
		/// Initializes a Margin object with all values unspecified.
		/// </summary>
		public Margin()
		{
		}

		/// <summary>
		/// Initializes a Margin object from the given values.
		/// </summary>
		/// <param name="a">The initial left value.</param>
		/// <param name="b">The initial top value.</param>
		/// <param name="c">The initial right value.</param>
		/// <param name="d">The initial bottom value.</param>
		/// <param name="e">Whether the content is centred horizontally.</param>
		/// <param name="f">Whether the content is centred vertically.</param>
		public Margin(float a, float b, float c, float d, bool e, bool f)
		{
			this.LeftMargin=a;
			this.TopMargin=b;
			this.RightMargin=c;
			this.BottomMargin=d;
			this.IsVisible=e;
			this.KeepSize=f;
		}

		/// <summary>
		/// Creates a copy the specified values.
		/// </summary>
		/// <param name="a">The values to copy.</param>
		public Margin(Margin a)
		{
			this.LeftMargin=a.LeftMargin;
			this.TopMargin=a.TopMargin;
			this.RightMargin=a.RightMargin;
			this.BottomMargin=a.BottomMargin;
			this.IsVisible=a.IsVisible;
			this.KeepSize=a.KeepSize;
		}

		/// <summary>
		/// Initializes a Margin object from a cell alignment.
		/// </summary>
		/// <param name="a">The alignment to convert.</param>
		/// <param name="b">Whether to set all four sides to zero regardless of the alignment.</param>
		public Margin(global::GraphicsScopes.CellAlignment a, bool b)
		{
			// The flag b forces all four sides to zero and suppresses both centring flags,
			// whatever the alignment is.
			if(GraphicsHelpers.IsWideEdge(a)||b)
			{
				this.BottomMargin=0;
			}
			if(GraphicsHelpers.IsInnerEdge(a)||b)
			{
				this.LeftMargin=0;
			}
			if(GraphicsHelpers.IsCornerEdge(a)||b)
			{
				this.RightMargin=0;
			}
			if(GraphicsHelpers.IsNarrowEdge(a)||b)
			{
				this.TopMargin=0;
			}
			if(GraphicsHelpers.IsCenterEdge(a)&&!b)
			{
				this.IsVisible=true;
			}
			if(GraphicsHelpers.IsMidEdge(a)&&!b)
			{
				this.KeepSize=true;
			}
		}

		/// <summary>
		/// Creates a Margin object with all unspecified values.
		/// </summary>
		/// <returns>A Margin object with all unspecified values.</returns>
		public static Margin CreateDefault()
		{
			return new Margin();
		}

		/// <summary>
		/// Gets whether no side is specified and no centring is requested.
		/// </summary>
		/// <returns>Whether no values are specified.</returns>
		public bool IsSpecified()
		{
			// Returns true only when every side is NaN and neither centring flag is set, so a true
			// result means "nothing specified" despite the name; ArrangeInside relies on this
			// meaning.
			return !(HasRightMargin()||HasLeftMargin()||HasTopMargin()||HasBottomMargin()||KeepSize||IsVisible);
		}

		/// <summary>
		/// Gets whether the right value is specified.
		/// </summary>
		/// <returns>Whether the right value is specified.</returns>
		public bool HasRightMargin()
		{
			return !float.IsNaN(RightMargin);
		}

		/// <summary>
		/// Gets whether the left value is specified.
		/// </summary>
		/// <returns>Whether the left value is specified.</returns>
		public bool HasLeftMargin()
		{
			return !float.IsNaN(LeftMargin);
		}

		/// <summary>
		/// Gets whether the top value is specified.
		/// </summary>
		/// <returns>Whether the top value is specified.</returns>
		public bool HasTopMargin()
		{
			return !float.IsNaN(TopMargin);
		}

		/// <summary>
		/// Gets whether the bottom value is specified.
		/// </summary>
		/// <returns>Whether the bottom value is specified.</returns>
		public bool HasBottomMargin()
		{
			return !float.IsNaN(BottomMargin);
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			return string.Concat(new string[]{StringTable.GetFormatName(219604),TopMargin.ToString(),StringTable.GetFormatName(219616),BottomMargin.ToString(),StringTable.GetFormatName(219638),RightMargin.ToString(),StringTable.GetFormatName(219658),LeftMargin.ToString()});
		}

		/// <summary>
		/// Gets a hash code for the object.
		/// </summary>
		/// <returns>A hash code for the object.</returns>
		public override int GetHashCode()
		{
			// The sum is NaN whenever any side is unspecified, and casting NaN to int gives an
			// unspecified value that only stays the same across calls on the same runtime. Equal
			// margins still produce equal sums, so this hash remains consistent with Equals.
			return unchecked((int)(TopMargin+BottomMargin+LeftMargin+RightMargin));
		}

		/// <summary>
		/// Gets whether an object is equal to the current object.
		/// </summary>
		/// <param name="a">The other object.</param>
		/// <returns>Whether the other object is equal to the current object.</returns>
		public override bool Equals(object a)
		{
			return a is Margin && CompareTo(a)==0;
		}

		/// <summary>
		/// Creates a copy of the object.
		/// </summary>
		/// <returns>A copy of the object.</returns>
		public object Clone()
		{
			return new Margin(this);
		}

		/// <summary>
		/// Compares the values of two margins.
		/// </summary>
		/// <param name="a">The other margin.</param>
		/// <returns>Zero if the margins are equal, -1 if this margin is smaller than the other margin, or 1 if this margin is greater than the other margin or the other margin is null.</returns>
		public int CompareTo(object a)
		{
			if(a==null)
				return 1;

			// A non-null object of another type throws rather than comparing unequal; Equals
			// answers false for such objects before it compares.
			if(!(a is Margin))
				throw new ArgumentException(StringTable.GetFormatName(219676));

			Margin p=(Margin)a;

			// float.CompareTo orders NaN below every number and treats two NaNs as equal, so
			// unspecified sides compare consistently and Equals can match two margins that are
			// both unspecified on a side.
			int top=TopMargin.CompareTo(p.TopMargin);
			int bottom=BottomMargin.CompareTo(p.BottomMargin);
			int left=LeftMargin.CompareTo(p.LeftMargin);
			int right=RightMargin.CompareTo(p.RightMargin);
			int visible=IsVisible.CompareTo(p.IsVisible);
			int keepSize=KeepSize.CompareTo(p.KeepSize);

			// Sides are compared in the order top, bottom, right, left, then the horizontal and
			// vertical centring flags; changing this order changes how margins sort but not
			// whether they are equal.
			if(top>0)
				return 1;
			if(top<0)
				return -1;
			if(bottom>0)
				return 1;
			if(bottom<0)
				return -1;
			if(right>0)
				return 1;
			if(right<0)
				return -1;
			if(left>0)
				return 1;
			if(left<0)
				return -1;
			if(visible>0)
				return 1;
			if(visible<0)
				return -1;
			if(keepSize>0)
				return 1;
			if(keepSize<0)
				return -1;
			return 0;
		}

		/// <summary>
		/// Gets whether two elements are equal.
		/// </summary>
		/// <param name="a">The first element.</param>
		/// <param name="b">The second element.</param>
		/// <returns>Whether the elements are equal.</returns>
		public static bool op_Equality(object a, object b)
		{
			// Compares as object, so two references to the same instance, including two nulls, are
			// equal before Equals is reached.
			if(object.ReferenceEquals(a,b))
				return true;
			if(a==null||b==null)
				return false;
			return a.Equals(b);
		}

		/// <summary>
		/// Gets whether two elements are not equal.
		/// </summary>
		/// <param name="a">The first element.</param>
		/// <param name="b">The second element.</param>
		/// <returns>Whether the elements are not equal.</returns>
		public static bool op_Inequality(object a, object b)
		{
			return !op_Equality(a,b);
		}

		/// <summary>
		/// Places content of the given size inside the given rectangle according to the margins.
		/// </summary>
		/// <param name="a">The source rectangle.</param>
		/// <param name="b">The size of the content.</param>
		/// <param name="c">The margins to apply.</param>
		/// <returns>The placed rectangle, clipped to the source rectangle, or the source rectangle when no values are specified.</returns>
		public static RectangleF ArrangeInside(RectangleF a, SizeF b, object c)
		{
			// The argument must be a Margin; any other type throws InvalidCastException here, and
			// null throws at the next call.
			Margin margin=(Margin)c;

			// With nothing specified the source rectangle is returned unchanged and the content
			// size is ignored.
			if(margin.IsSpecified())
			{
				return a;
			}

			RectangleF d=new RectangleF();

			if(margin.IsVisible)
			{
				// Centring takes precedence over any left or right value. For example X 0, width
				// 100 and content 40 gives X 30.
				d.X=a.X+a.Width/2-b.Width/2;
				d.Width=b.Width;
			}
			else if(margin.HasLeftMargin()&&margin.HasRightMargin())
			{
				d.X=a.Left+margin.LeftMargin;
				// Both sides set stretches the content and ignores its width; for example a width
				// of 100 with left 10 and right 15 gives a width of 75 starting 10 in. Margins
				// larger than the width give a negative width that the final intersection turns
				// into an empty rectangle.
				d.Width=a.Width-(margin.LeftMargin+margin.RightMargin);
			}
			else if(margin.HasLeftMargin())
			{
				d.X=a.Left+margin.LeftMargin;
				d.Width=b.Width;
			}
			else if(margin.HasRightMargin())
			{
				// Anchors the content's right edge the given distance from the rectangle's right
				// edge; with right 100, content 40 and margin 5 the content starts at 55.
				d.X=a.Right-b.Width-margin.RightMargin;
				d.Width=b.Width;
			}
			else
			{
				d.X=a.Left;
				d.Width=b.Width;
			}

			if(margin.KeepSize)
			{
				d.Y=a.Y+a.Height/2-b.Height/2;
				d.Height=b.Height;
			}
			else if(margin.HasTopMargin()&&margin.HasBottomMargin())
			{
				d.Y=a.Top+margin.TopMargin;
				d.Height=a.Height-(margin.TopMargin+margin.BottomMargin);
			}
			else if(margin.HasTopMargin())
			{
				d.Y=a.Top+margin.TopMargin;
				d.Height=b.Height;
			}
			else if(margin.HasBottomMargin())
			{
				d.Y=a.Bottom-b.Height-margin.BottomMargin;
				d.Height=b.Height;
			}
			else
			{
				d.Y=a.Top;
				d.Height=b.Height;
			}

			// Clips the result to the source rectangle, so content larger than the rectangle, or a
			// right or bottom value that pushes it outside, is cut back; a result that would lie
			// fully outside becomes an empty rectangle.
			d.Intersect(a);
			return d;
		}
	}
}
