/*
 * Draws a two-pixel etched divider: a dark one-pixel line with a light one-pixel line beside it,
 * laid horizontally or vertically. Changing the style or either color repaints the control.
 * Changing the orientation swaps width and height, and every size change pins the thickness axis
 * back to 2 pixels. The control cannot be selected and takes no tab stop.
 */
using System.Drawing .Drawing2D ;using System ;using System .Drawing ;using System .Windows .Forms ;namespace DashedLineControls{public class DashedLinePanel:UserControl {private object components =null ;private DashStyle lineDashStyle =DashStyle .Solid ;private Color darkColor =Color .FromKnownColor (KnownColor .ControlDark );private Color lightColor =Color .FromKnownColor (KnownColor .ControlLightLight );private LineOrientation orientation =LineOrientation .Horizontal ;public DashedLinePanel (){InitializeComponent();SetStyle (ControlStyles .UserPaint |ControlStyles .ResizeRedraw |ControlStyles .FixedWidth |ControlStyles .FixedHeight |ControlStyles .AllPaintingInWmPaint,true );SetStyle (ControlStyles .Selectable ,false );this.TabStop =false ;}protected override void Dispose (bool disposing ){if (disposing ){if (components !=null )((System.ComponentModel.Container )components ).Dispose ();}base.Dispose (disposing );}private void InitializeComponent (){this.Name =Localization3.StringTable .GetFormatName (211396);this.Size =new System.Drawing .Size (140,140);}
#region 	Paint the divider
/// <summary>
/// The dark line runs along the top edge (y=0) across the full client width, or down the left edge
/// (x=0) when vertical; each pen is disposed in finally even if drawing throws.
/// </summary>
protected override void OnPaint (System.Windows.Forms.PaintEventArgs e ){base.OnPaint(e );int startX ,startY ,endX ,endY ;Pen linePen ;if (orientation ==LineOrientation .Horizontal ){startX =0;endX =this.ClientRectangle .Width ;startY =0;endY =startY ;}else {startY =0;endY =this.ClientRectangle .Height ;startX =0;endX =startX ;}linePen =new Pen (darkColor ,1);try 
{linePen .DashStyle =lineDashStyle ;e.Graphics .DrawLine (linePen ,startX ,startY ,endX ,endY );}
 finally 
{if (linePen !=null )linePen .Dispose ();}
#region 	light line
// Shifting by one pixel fills the second row or column, e.g. horizontal draws dark at y=0 and
// light at y=1.
linePen =new Pen (lightColor ,1);if (orientation ==LineOrientation .Horizontal ){startY +=1;endY +=1;}else {startX +=1;endX +=1;}try 
{linePen .DashStyle =lineDashStyle ;e.Graphics .DrawLine (linePen ,startX ,startY ,endX ,endY );}
 finally 
{if (linePen !=null )linePen .Dispose ();}
#endregion 
}
#endregion 
#region 	Properties
#region 	Divider Line Style
/// <summary>
/// There is no equality check, so every assignment repaints.
/// </summary>
public DashStyle LineDashStyle {get {return lineDashStyle;}set {lineDashStyle =value;Invalidate ();}}
#endregion 
#region 	Primary Color
public Color DarkColor {get {return darkColor;}set {darkColor =value;Invalidate ();}}
#endregion 
#region 	Secondary Color
public Color LightColor {get {return lightColor;}set {lightColor =value;Invalidate ();}}
#endregion 
#region 	Orientation
/// <summary>
/// The orientation is stored before the swap so that the resulting size change pins the new axis,
/// e.g. horizontal 140x2 becomes vertical 2x140.
/// </summary>
public LineOrientation Orientation {get {return orientation;}set {if (orientation ==value )return ;orientation =value;this.Size =new System .Drawing .Size (this.Height ,this.Width );Invalidate ();}}
#endregion 
#endregion 
#region 	keep divider thickness on resize
protected override void OnSizeChanged (System.EventArgs e ){base.OnSizeChanged(e );resize ();}
#endregion 
#region 	fix divider thickness to 2px
/// <summary>
/// Only the thickness is fixed; the length stays free for the layout to set.
/// </summary>
private void resize (){if (orientation ==LineOrientation .Horizontal )this.Height =2;else if (orientation ==LineOrientation .Vertical )this.Width =2;}}}
#endregion 
