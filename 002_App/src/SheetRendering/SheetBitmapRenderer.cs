/*
 * Renders a rectangular range of grid cells into a new bitmap. RenderToBitmap sizes the bitmap
 * from the range, draws on it through a Graphics object, and hands the finished bitmap to the
 * caller. PaintRange walks the range row by row and column by column, moving a drawing location by
 * each column's width and each row's height. Each cell gets bounds: a single cell uses its own
 * size, a merged block is drawn once at its top-left position with the block's full size, and the
 * other positions inside the block are skipped. PaintCell passes each cell to the view it carries,
 * and the internal static helpers each cast their arguments and forward one call.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using GridControls;
using GraphicsScopes;
using ColumnVisibility;
using Views2;
using Controls.Views;
using ColumnCollections;
using CellAddressing;
using RangeModel;
using CellEvents;
using Diagnostics2;
namespace SheetRendering {
public partial class SheetBitmapRenderer {
 /// <summary>
 /// Library initialization runs before the constructed hook is invoked.
 /// </summary>
 [MethodImpl(MethodImplOptions.NoInlining)] public SheetBitmapRenderer(){InitializeLibrary();OnConstructed(this);}
 /// <summary>
 /// The caller owns the returned bitmap. If anything fails, the partly built bitmap is disposed and
 /// the original exception is rethrown, so no bitmap is left undisposed.
 /// </summary>
 [MethodImpl(MethodImplOptions.NoInlining)] public virtual Bitmap RenderToBitmap(GridBase2 grid, TextRange range){
  Bitmap bitmap=null;
  try{
   Size size=GetRangeSize(grid,range);
   bitmap=new Bitmap(size.Width,size.Height);
   Graphics graphics=(Graphics)CreateGraphics(bitmap);
   // Origin (0,0) places the range's top-left cell at the bitmap's top-left corner.
   try{RenderRange(this,grid,graphics,range,new Point(0,0));}
   finally{if(graphics != null)DisposeObject(graphics);}
  }
  catch(Exception){if(bitmap != null){DisposeImage(bitmap); bitmap=null;}throw;}
  return bitmap;
 }
 [MethodImpl(MethodImplOptions.NoInlining)] public virtual void PaintRange(GridBase2 grid,Graphics graphics,TextRange range,Point origin){
  // An empty range returns before a GraphicsScope is created.
  if(range.IsEmpty())return;
  Point location=origin;
  GraphicsScope scope=new GraphicsScope(graphics);
  try{
   // Checked arithmetic makes an overflowing counter throw OverflowException rather than wrap
   // around.
   for(int row=range.Start.GetRow();row <= range.End.GetRow();row=checked(row + 1)){
    // Height is read once per row and is used again below to advance Y after the row's last
    // column.
    int height=GetRowHeight(GetRowMetrics(grid),row);
    for(int column=range.Start.Column;column <= range.End.Column;column=checked(column + 1)){
     GridPosition position=new GridPosition(row,column);
     Size cellSize=new Size(GetColumnWidth(GetColumnCount(grid),column),height);
     TextRange cellRange=GetCellRange(grid,position);
     Rectangle bounds;
     // Example: a block spanning columns 4–5 of row 3. At (3,4) the start matches, so the bounds
     // cover the whole block. At (3,5) the bounds are Empty and the cell is skipped.
     if(cellRange.ColumnSpan <= 1 && cellRange.LineSpan <= 1)bounds=new Rectangle(location,cellSize);
     else if(!PositionsEqual(cellRange.Start,position))bounds=Rectangle.Empty;
     else bounds=new Rectangle(location,GetRangeSize(grid,cellRange));
     if(!bounds.IsEmpty){
      GridCell cell=(GridCell)GetViewAt(grid,position);
      CellReference reference=new CellReference(grid,position,cell);
      PaintCellOnTarget(this,reference,scope,bounds);
     }
     // X advances by the column's width even for skipped cells, which keeps the cells after a
     // merged block aligned.
     location=new Point(checked(location.X + cellSize.Width),location.Y);
    }
    // X resets to origin.X so that each row starts at the left edge.
    location=new Point(origin.X,checked(location.Y + height));
   }
  }
  finally{if(scope != null)DisposeObject(scope);}
 }
 [MethodImpl(MethodImplOptions.NoInlining)] protected virtual void PaintCell(CellReference cell,GraphicsScope scope,Rectangle bounds){
  // A cell without an Element is left unpainted.
  if(cell.Element == null)return;
  RenderCell(GetView(cell.Element),cell,scope,ToRectangleF(bounds));
 }
 [MethodImpl(MethodImplOptions.NoInlining)] internal static void InitializeLibrary(){Bootstrapper.Initialize();}
 [MethodImpl(MethodImplOptions.NoInlining)] internal static System.Drawing.Size GetRangeSize(Object a,TextRange b){return ((GridBase2)a).GetRangeSize(b);}
 [MethodImpl(MethodImplOptions.NoInlining)] internal static Object CreateGraphics(Object a){return System.Drawing.Graphics.FromImage(((Image)a));}
 [MethodImpl(MethodImplOptions.NoInlining)] internal static void RenderRange(Object a,Object b,Object c,TextRange d,System.Drawing.Point e){((SheetBitmapRenderer)a).PaintRange(((GridBase2)b),((Graphics)c),d,e);}
 [MethodImpl(MethodImplOptions.NoInlining)] internal static void DisposeObject(Object a){((System.IDisposable)a).Dispose();}
 [MethodImpl(MethodImplOptions.NoInlining)] internal static void DisposeImage(Object a){((Image)a).Dispose();}
 [MethodImpl(MethodImplOptions.NoInlining)] internal static Object GetRowMetrics(Object a){return ((GridBase2)a).Rows;}
 [MethodImpl(MethodImplOptions.NoInlining)] internal static int GetRowHeight(Object a,int b){return ((GridRowModel)a).GetHeight(b);}
 [MethodImpl(MethodImplOptions.NoInlining)] internal static Object GetColumnCount(Object a){return ((GridBase2)a).Columns;}
 [MethodImpl(MethodImplOptions.NoInlining)] internal static int GetColumnWidth(Object a,int b){return ((ColumnLayoutBase)a).GetWidth(b);}
 [MethodImpl(MethodImplOptions.NoInlining)] internal static TextRange GetCellRange(Object a,GridPosition b){return ((GridBase2)a).PositionToCellRange(b);}
 [MethodImpl(MethodImplOptions.NoInlining)] internal static bool PositionsEqual(GridPosition a,GridPosition b){return a==b;}
 [MethodImpl(MethodImplOptions.NoInlining)] internal static Object GetViewAt(Object a,GridPosition b){return ((GridBase2)a).FindCell(b);}
 [MethodImpl(MethodImplOptions.NoInlining)] internal static void PaintCellOnTarget(Object a,CellReference b,Object c,System.Drawing.Rectangle d){((SheetBitmapRenderer)a).PaintCell(b,((GraphicsScope)c),d);}
 [MethodImpl(MethodImplOptions.NoInlining)] internal static Object GetView(Object a){return ((GridCell)a).View;}
 [MethodImpl(MethodImplOptions.NoInlining)] internal static RectangleF ToRectangleF(System.Drawing.Rectangle a){return ((RectangleF)a);}
 [MethodImpl(MethodImplOptions.NoInlining)] internal static void RenderCell(Object a,CellReference b,Object c,System.Drawing.RectangleF d){((ViewElement)a).DrawCell(b,((GraphicsScope)c),d);}
    /// <summary>
    /// This hook currently does nothing.
    /// </summary>
    internal static void OnConstructed(object a) { }
}}
