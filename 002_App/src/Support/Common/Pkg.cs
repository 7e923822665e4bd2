using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using GraphicsScopes;
using Measuring;
using SortingTypes;
using Grid.Cells.Sorting;

namespace Support.Common
{
   [Serializable]
   public class MiscHelpers : FaultBase.BaseFault
   {
      [MethodImpl(MethodImplOptions.NoInlining)]
   internal static void InitializeStatics()
   {
     Diagnostics2.Bootstrapper.Initialize();
   }

      [MethodImpl(MethodImplOptions.NoInlining)]
   internal static object GetExceptionMessage(object a)
   {
      return ((Exception)a).Message;
   }

      [MethodImpl(MethodImplOptions.NoInlining)]
   internal static object ConcatStrings(
        object a,
        object b,
        object c,
        object d)
   {
     return string.Concat((string) a, (string) b, (string) c, (string) d);
   }

      [MethodImpl(MethodImplOptions.NoInlining)]
   internal static bool ReturnTrue()
   {
     return true;
   }

      [MethodImpl(MethodImplOptions.NoInlining)]
   internal static bool ReturnFalse()
   {
     return false;
   }
   }
}

namespace Ui.SortableHeaders
{
  [Serializable]
  public class SortableHeader : SortableItemBase
  {
      [MethodImpl(MethodImplOptions.NoInlining)]
   public SortableHeader()
   {
     InitializeStatics();
   }

      [MethodImpl(MethodImplOptions.NoInlining)]
   public SortableHeader(SortableHeader other)
      : base(other)
   {
     InitializeStatics();
   }

      [MethodImpl(MethodImplOptions.NoInlining)]
   public override object Clone()
   {
     // Clones through the copy constructor so the base class copies its state.
     return new SortableHeader(this);
   }

      [MethodImpl(MethodImplOptions.NoInlining)]
   protected VisualStyleElement GetSortArrowElement()
  {
    // Returns null for any direction other than Ascending or Descending; callers check the sort
    // style first so null never reaches the renderer.
    SortDirection style = GetSortStyle(this);
    if (style == SortDirection.Ascending)
      return GetSortedUpArrow();
    if (style == SortDirection.Descending)
      return GetSortedDownArrow();
    return null;
  }

      [MethodImpl(MethodImplOptions.NoInlining)]
   public VisualStyleRenderer CreateRenderer(VisualStyleElement element)
   {
     return new VisualStyleRenderer(element);
   }

      [MethodImpl(MethodImplOptions.NoInlining)]
   protected override void OnDraw(GraphicsScope scope, RectangleF bounds)
  {
    // Falls back to the base drawing when no sort order is set, when visual styles are off, or
    // when the current theme does not define the arrow part, so the renderer is never built for an
    // undefined element.
    if (GetSortStyle(this) == SortDirection.None || !IsVisualStylesEnabled() || !HasElement(GetSortArrowElement()))
    {
      base.OnDraw(scope, bounds);
      return;
    }
    // Rounding to whole pixels is needed because the theme renderer works only with integer
    // rectangles.
    Rectangle area = RoundToRectangle(bounds);
    VisualStyleRenderer renderer = this.CreateRenderer(this.GetSortArrowElement());
    // Asks the theme for the part size that fits the rounded bounds, using the Draw size type.
    Size size = GetPartSizeInBounds(renderer, GetDeviceContext(scope), area, ThemeSizeType.Draw);
    // The arrow keeps the themed part's width and height and is pinned to the top-right corner of
    // the rounded bounds; checked arithmetic throws OverflowException rather than wrapping if
    // Right minus the width leaves the int range. Example: bounds 10,0,100,20 with a 9x5 part
    // gives 101,0,9,5.
    area = new Rectangle(checked(area.Right - size.Width), area.Top, size.Width, size.Height);
    DrawRendererBackground(renderer, GetDeviceContext(scope), area);
  }

      [MethodImpl(MethodImplOptions.NoInlining)]
   protected override SizeF OnMeasureContent(MeasureContext context, SizeF available)
  {
    // Uses the same three checks as OnDraw so that measuring and drawing always agree on whether
    // the arrow is shown.
    if (GetSortStyle(this) == SortDirection.None || !IsVisualStylesEnabled() || !HasElement(GetSortArrowElement()))
      return base.OnMeasureContent(context, available);
    VisualStyleRenderer renderer = this.CreateRenderer(this.GetSortArrowElement());
    // Measures the arrow's own themed size only, without fitting it into the available space.
    return ToSizeF(GetPartSize(renderer, GetMeasureContext(context), ThemeSizeType.Draw));
  }

      [MethodImpl(MethodImplOptions.NoInlining)]
   internal static void InitializeStatics()
   {
     Diagnostics2.Bootstrapper.Initialize();
   }

      [MethodImpl(MethodImplOptions.NoInlining)]
   internal static SortDirection GetSortStyle(object item)
   {
     return ((SortableItemBase) item).SortStyle;
   }

      [MethodImpl(MethodImplOptions.NoInlining)]
   internal static VisualStyleElement GetSortedUpArrow()
   {
     return VisualStyleElement.Header.SortArrow.SortedUp;
   }

      [MethodImpl(MethodImplOptions.NoInlining)]
   internal static VisualStyleElement GetSortedDownArrow()
   {
     return VisualStyleElement.Header.SortArrow.SortedDown;
   }

      [MethodImpl(MethodImplOptions.NoInlining)]
   internal static bool IsVisualStylesEnabled()
   {
     return Application.RenderWithVisualStyles;
   }

      [MethodImpl(MethodImplOptions.NoInlining)]
   internal static bool HasElement(VisualStyleElement element)
   {
     return VisualStyleRenderer.IsElementDefined(element);
   }

      [MethodImpl(MethodImplOptions.NoInlining)]
   internal static Rectangle RoundToRectangle(RectangleF bounds)
   {
     return Rectangle.Round(bounds);
   }

      [MethodImpl(MethodImplOptions.NoInlining)]
   internal static IDeviceContext GetDeviceContext(GraphicsScope scope)
   {
     return (IDeviceContext) scope.Graphics();
   }

      [MethodImpl(MethodImplOptions.NoInlining)]
   internal static Size GetPartSizeInBounds(VisualStyleRenderer renderer, IDeviceContext context, Rectangle bounds, ThemeSizeType type)
   {
     return renderer.GetPartSize(context, bounds, type);
   }

      [MethodImpl(MethodImplOptions.NoInlining)]
   internal static void DrawRendererBackground(VisualStyleRenderer renderer, IDeviceContext context, Rectangle bounds)
   {
     renderer.DrawBackground(context, bounds);
   }

      [MethodImpl(MethodImplOptions.NoInlining)]
   internal static IDeviceContext GetMeasureContext(MeasureContext context)
   {
     return (IDeviceContext) context.Graphics();
   }

      [MethodImpl(MethodImplOptions.NoInlining)]
   internal static Size GetPartSize(VisualStyleRenderer renderer, IDeviceContext context, ThemeSizeType type)
   {
     return renderer.GetPartSize(context, type);
   }

      [MethodImpl(MethodImplOptions.NoInlining)]
   internal static SizeF ToSizeF(Size size)
   {
     return size;
   }
}
}

namespace Ui.Geometry
{
      [Serializable]
   public struct Margins
   {
      public static Margins Empty;
      public float Left;
      public float Right;
      public float Top;
      public float Bottom;

      [MethodImpl(MethodImplOptions.NoInlining)]
   public Margins(float all)
   {
     InitializeStatics();
     this.Left = all;
     this.Right = all;
     this.Top = all;
     this.Bottom = all;
   }

      [MethodImpl(MethodImplOptions.NoInlining)]
   public Margins(float left, float right, float top, float bottom)
  {
    InitializeStatics();
    this.Left = left;
    this.Right = right;
    this.Top = top;
    this.Bottom = bottom;
  }

      [MethodImpl(MethodImplOptions.NoInlining)]
  public bool IsEmpty()
  {
    // Exact comparison with zero, so a tiny nonzero margin counts as not empty.
    return (double) this.Left == 0.0 && (double) this.Top == 0.0 && ((double) this.Right == 0.0 && (double) this.Bottom == 0.0);
  }

      [MethodImpl(MethodImplOptions.NoInlining)]
   public RectangleF ShrinkRectangle(RectangleF rect)
  {
    // Empty margins return the rectangle unchanged.
    if (!this.IsEmpty())
      return new RectangleF(rect.X + this.Left, rect.Y + this.Top, rect.Width - (this.Left + this.Right), rect.Height - (this.Top + this.Bottom));
    return rect;
  }

      [MethodImpl(MethodImplOptions.NoInlining)]
   public SizeF ExpandSize(SizeF size)
  {
    if (!this.IsEmpty())
      return new SizeF(size.Width + (this.Left + this.Right), size.Height + (this.Top + this.Bottom));
    return size;
  }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public override string ToString()
   {
     // Alternates a label from the string table with each side's value, in the order Left, Right,
     // Top, Bottom; the values use the current culture's number format.
     string[] parts = new string[8];
     parts[0] = Localization3.StringTable.GetFormatName(218530);
     parts[1] = this.Left.ToString();
     parts[2] = Localization3.StringTable.GetFormatName(218544);
     parts[3] = this.Right.ToString();
     parts[4] = Localization3.StringTable.GetFormatName(218562);
     parts[5] = this.Top.ToString();
     parts[6] = Localization3.StringTable.GetFormatName(218576);
     parts[7] = this.Bottom.ToString();
     return JoinParts(parts);
   }

      [MethodImpl(MethodImplOptions.NoInlining)]
   public override bool Equals(object obj)
  {
    if (obj == null)
      return false;
    // Rejects boxed values of any other type, including other structs with the same fields.
    if (obj.GetType() != GetObjectType(this))
      return false;
    Margins other = (Margins) obj;
    // Compares all four fields exactly; NaN in any field makes a value unequal even to itself.
    return other.Top == this.Top && other.Bottom == this.Bottom && other.Right == this.Right && other.Left == this.Left;
  }

      [MethodImpl(MethodImplOptions.NoInlining)]
   public override int GetHashCode()
   {
     // Hashes only Top, which stays consistent with Equals because equal values always share Top,
     // though values differing only in other sides collide.
     return this.Top.GetHashCode();
   }

      [MethodImpl(MethodImplOptions.NoInlining)]
   public static bool operator ==(Margins first, Margins second)
   {
     return first.Equals((object) second);
   }

      [MethodImpl(MethodImplOptions.NoInlining)]
   public static bool operator !=(Margins first, Margins second)
   {
     return !first.Equals((object) second);
   }

      [MethodImpl(MethodImplOptions.NoInlining)]
   static Margins()
   {
     Margins.InitializeStatics();
     // The default constructor leaves all four sides at zero, so Empty reports IsEmpty as true.
     Margins.Empty = new Margins();
   }

      [MethodImpl(MethodImplOptions.NoInlining)]
   internal static void InitializeStatics()
   {
     Diagnostics2.Bootstrapper.Initialize();
   }

      [MethodImpl(MethodImplOptions.NoInlining)]
   internal static string JoinParts(string[] parts)
   {
     return string.Concat(parts);
   }

      [MethodImpl(MethodImplOptions.NoInlining)]
   internal static Type GetObjectType(object value)
   {
     return value.GetType();
   }
   }
}
