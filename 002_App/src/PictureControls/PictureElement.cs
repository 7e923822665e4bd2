/*
 * A picture cell element that draws and measures an image. When visible, the stored image is drawn
 * straight into the bounds rounded to whole pixels. When not visible, a temporary copy composited
 * onto a white background is drawn at the exact float bounds and then disposed. Measuring reports
 * the image's pixel size, or an empty size when there is no image. The static helpers take object
 * arguments and cast them to the concrete drawing types.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using GraphicsScopes;
using Measuring;
using Media.Images;
using Drawing.Anchoring;
using Rendering;
namespace PictureControls
{
  [Serializable]
  public partial class PictureElement : IDrawable, ILayoutItem, CellValue, ICloneable
  {
    private object imageValue;
    /// <summary>
    /// Set to true by the parameterless constructor and copied by the copy constructor.
    /// </summary>
    private bool visible;

    [DefaultValue(null)]
    public Image Value
    {
      get
      {
        return (Image) this.imageValue;
      }
      set
      {
        this.imageValue = (object) value;
      }
    }
    public bool IsVisible()
    {
      return this.visible;
    }
    public void SetVisible(bool value)
    {
      this.visible = value;
    }
    protected override void OnDraw(GraphicsScope graphicsScope, RectangleF bounds)
    {
      Image image = (Image) null;
      // Returning here, before anything is allocated, leaves nothing to dispose when there is no
      // image.
      if (!PictureElement.ShouldRender() || this.Value == null)
        return;
      // A hidden element is still drawn, but over white and at float bounds; a visible one is
      // drawn as is at integer bounds.
      if (!this.IsVisible())
      {
        image = (Image) Rendering.GraphicsHelpers.DrawOnBackground((object) this.Value, PictureElement.GetBackgroundColor());
        try
        {
          PictureElement.DrawPictureInBounds(PictureElement.ExtractGraphics((object) graphicsScope), (object) image, bounds);
        }
        finally
        {
          // Runs even if drawing throws, so the temporary composite is always released; the stored
          // Value is never disposed here.
          if (image != null)
            PictureElement.DisposeImage((object) image);
        }
      }
      else
        PictureElement.DrawPictureRect(PictureElement.ExtractGraphics((object) graphicsScope), (object) this.Value, PictureElement.RoundToRectangle(bounds));
    }
    protected override SizeF OnMeasureContent(MeasureContext context, SizeF availableSize)
    {
      // A 64×32 image gives SizeF(64, 32) whatever availableSize is.
      if (PictureElement.ShouldRender() && this.Value != null)
        return PictureElement.ToSizeF(PictureElement.GetImageSize((object) this.Value));
      return SizeF.Empty;
    }
    public override object Clone()
    {
      return (object) new PictureElement(this);
    }
    internal static void Initialize()
    {
      Diagnostics2.Bootstrapper.Initialize();
    }
    internal static bool ShouldRender()
    {
      return true;
    }
    internal static bool IsCollapsed()
    {
      return false;
    }
    internal static object GetPicture(object element)
    {
      return (object) ((PictureElement) element).Value;
    }
    internal static object CloneImage(object image)
    {
      return (object) ((Image) image).Clone();
    }
    internal static bool ReadVisible(object element)
    {
      return ((PictureElement) element).IsVisible();
    }
    internal static object ExtractGraphics(object scope)
    {
      return (object) ((GraphicsScope) scope).Graphics();
    }
    /// <summary>
    /// Each coordinate is rounded on its own, so (0.4, 0.6, 10.7, 3.2) becomes (0, 1, 11, 3).
    /// </summary>
    internal static Rectangle RoundToRectangle(RectangleF rectangle)
    {
      return Rectangle.Round(rectangle);
    }
    internal static void DrawPictureRect(object graphics, object image, Rectangle rectangle)
    {
      ((Graphics) graphics).DrawImage((Image) image, rectangle);
    }
    internal static Color GetBackgroundColor()
    {
      return Color.White;
    }
    internal static object ApplyBackground(object image, Color color)
    {
      return (object) Rendering.GraphicsHelpers.DrawOnBackground(image, color);
    }
    internal static void DrawPictureInBounds(object graphics, object image, RectangleF rectangle)
    {
      ((Graphics) graphics).DrawImage((Image) image, rectangle);
    }
    internal static void DisposeImage(object image)
    {
      ((IDisposable) image).Dispose();
    }
    internal static Size GetImageSize(object image)
    {
      return ((Image) image).Size;
    }
    internal static SizeF ToSizeF(Size size)
    {
      return (SizeF) size;
    }
      public PictureElement()
      {
        visible = true;
      }

      /// <summary>
      /// Chaining to this() makes a new element visible.
      /// </summary>
      public PictureElement(Image image) : this()
      {
        imageValue = image;
      }

      /// <summary>
      /// The image reference is shared, not cloned, so disposing it through one element affects the
      /// other.
      /// </summary>
      public PictureElement(PictureElement other) : base(other)
      {
      	imageValue = other.imageValue;
      	visible = other.visible;
      }
  }
}
