/*
 * Handles the ruler's selection and hover logic and exposes its view settings, backed by a set of
 * thin static helpers that each cast object arguments and forward one call to a WinForms, SlimDX
 * or app type. ChangeVisibleRows and SelectAddressRange change the axis sizes (and the latter
 * AddressOffset), then raise the commandTarget and axisChangedHandler handlers, with
 * SelectAddressRange raising context first. UpdateHoveredCell and SelectPointsInRange both read
 * ModifierMatrix when set, else OriginalMatrix. Both map a cell value to a vertical pixel with the
 * same formula built from the control height, the margins and the Minimum..Maximum range. The
 * hover test writes SelectedCell and isEnabled, while the range test rebuilds currentValue or sets
 * it to null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using SlimDX;
using App.Graphing.Data;
using App.Graphing.Matrices;
using App.Graphing.Selections;
using App.Grid5;
using Contexts;

namespace Charting
{
   public partial class AddressRulerControl : UserControl, global::Rendering.Contracts.IAxisBound, KeyedMapViews.IZoomable, ColorSchemedViews.IColorScheme, global::Mapping.Offsets.Control2, global::ControlEntry, global::Selection.IRenderable, DragEditableViews.DraggableControl
   {
      /// <summary>
      /// InitializeStatics runs before EmptyPoint is assigned, so the bootstrapper call happens
      /// before any static field set here.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      static AddressRulerControl()
      {
         InitializeStatics();
         EmptyPoint = new Point(-1, -1);
      }

      public bool EditMode
      {
         [MethodImpl(MethodImplOptions.NoInlining)]
         get
         {
            return editMode;
         }

         [MethodImpl(MethodImplOptions.NoInlining)]
         set
         {
            editMode = value;
         }
      }

      /// <summary>
      /// Lower end of the value range used to turn cell values into pixel heights, kept in the hue
      /// field; Maximum - Minimum is the divisor in both hit tests.
      /// </summary>
      public double Minimum
      {
         [MethodImpl(MethodImplOptions.NoInlining)]
         get
         {
            return hue;
         }

         [MethodImpl(MethodImplOptions.NoInlining)]
         set
         {
            hue = value;
         }
      }

      /// <summary>
      /// Upper end of that value range, kept in the saturation field.
      /// </summary>
      public double Maximum
      {
         [MethodImpl(MethodImplOptions.NoInlining)]
         get
         {
            return saturation;
         }

         [MethodImpl(MethodImplOptions.NoInlining)]
         set
         {
            saturation = value;
         }
      }

      public Point CurrentCursorPosition
      {
         [MethodImpl(MethodImplOptions.NoInlining)]
         get
         {
            return cursorPosition;
         }

         [MethodImpl(MethodImplOptions.NoInlining)]
         set
         {
            cursorPosition = value;
         }
      }

      /// <summary>
      /// The setter stores the given list reference itself, so later changes the caller makes to
      /// that list are seen here.
      /// </summary>
      public List<TreeNodeInfo> HighlightMaps
      {
         [MethodImpl(MethodImplOptions.NoInlining)]
         get
         {
            return nodes;
         }

         [MethodImpl(MethodImplOptions.NoInlining)]
         set
         {
            nodes = value;
         }
      }

      public string MapUnits
      {
         [MethodImpl(MethodImplOptions.NoInlining)]
         get
         {
            return mapUnits;
         }

         [MethodImpl(MethodImplOptions.NoInlining)]
         set
         {
            mapUnits = value;
         }
      }

      /// <summary>
      /// Moves the Y axis size by delta and then brings it back into 1..99 by calling RemoveItemAt
      /// again with the bound, before notifying listeners. Example: size 98 and delta 5 gives 103,
      /// which is then replaced by 99.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      private void ChangeVisibleRows(int delta)
      {
         var axis = AxisY;
         RemoveItemAt(axis, GetElementSize(axis) + delta);

         // The bound checks read the size back after the first call, so they act on whatever
         // RemoveItemAt left in place.
         if (GetElementSize(AxisY) < 1)
         {
            RemoveItemAt(AxisY, 1);
         }

         if (GetElementSize(AxisY) > 99)
         {
            RemoveItemAt(AxisY, 99);
         }

         // Each handler is raised only when non-null, with this as sender and null event args.
         if (commandTarget != null)
         {
            RaiseEventHandler(commandTarget, this, null);
         }

         if (axisChangedHandler != null)
         {
            RaiseEventHandler(axisChangedHandler, this, null);
         }
      }

      /// <summary>
      /// Turns a dragged pixel range into an address window: the offset moves to the earlier of the
      /// two cells, the X axis is fixed at 16 and the row count comes from the cell span.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      private void SelectAddressRange(Point startPosition, Point endPosition)
      {
         Point startCell = GetCellFromPosition(startPosition.X, startPosition.Y);
         Point endCell = GetCellFromPosition(endPosition.X, endPosition.Y);

         // Negative rows are raised to 0, so a drag above the grid starts at the first row.
         // Negative columns are left as they are.
         if (startCell.Y < 0)
         {
            startCell.Y = 0;
         }

         if (endCell.Y < 0)
         {
            endCell.Y = 0;
         }

         // The new offset is the earlier cell's linear index times the per-cell byte count from
         // FormatAdapter. Example: 16 columns, start cell (3, 2), 2 bytes per cell gives
         // AddressOffset + (2*16+3)*2 = AddressOffset + 70.
         int newOffset = AddressOffset + Math.Min(startCell.Y * GetElementSize(AxisX) + startCell.X, endCell.Y * GetElementSize(AxisX) + endCell.X) * GetCountValue(FormatAdapter);
         int startIndex = startCell.Y * GetElementSize(AxisX) + startCell.X;
         int endIndex = endCell.Y * GetElementSize(AxisX) + endCell.X;
         int span = GetAbsoluteValue(endIndex - startIndex);
         // Example: start index 5 and end index 45 give a span of 40 and 40 / 16 = 2 rows. A span
         // below 16 gives 0, which is raised to 1 so at least one row stays visible.
         int rows = span / 16;
         if (rows == 0)
         {
            rows = 1;
         }

         // The offset is written before the axes are resized, and all three handlers are raised
         // only after both changes.
         AddressOffset = newOffset;
         RemoveItemAt(AxisX, 16);
         RemoveItemAt(AxisY, rows);

         if (context != null)
         {
            RaiseEventHandler(context, this, null);
         }

         if (commandTarget != null)
         {
            RaiseEventHandler(commandTarget, this, null);
         }

         if (axisChangedHandler != null)
         {
            RaiseEventHandler(axisChangedHandler, this, null);
         }
      }

      /// <summary>
      /// Hover hit test: the hovered cell counts only when the pointer is within 8 pixels of that
      /// cell's plotted value; otherwise isEnabled is cleared and SelectedCell keeps its old value.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      private void UpdateHoveredCell(Point location)
      {
         MatrixWrapper matrix = null;
         // The modifier matrix wins over the original. With neither set, the method returns
         // without touching SelectedCell or isEnabled.
         if (ModifierMatrix != null)
         {
            matrix = ModifierMatrix;
         }
         else if (OriginalMatrix != null)
         {
            matrix = OriginalMatrix;
         }
         else
         {
            return;
         }

         Point cell = GetCellFromPosition(location.X, location.Y);
         if (cell.Y < 0)
         {
            cell.Y = 0;
         }

         // Example: height 300, top margin 20 and bottom margin 30 give a plot height of 250. A
         // range of 0..100 gives scale 2.5, and the baseline is at 270. A cell value of 40 then
         // maps to 270 - 100 = 170.
         int plotHeight = GetControlHeight(this) - topMargin - bottomMargin;
         double scale = plotHeight / (Maximum - Minimum);
         float baseline = (float)GetControlHeight(this) - (float)bottomMargin;
         float valueY = baseline - (float)((GetMatrixCell(matrix, cell.Y, cell.X) - Minimum) * scale);

         // With valueY 170, a pointer at Y 175 passes because 183 > 170 and 167 < 170. A pointer
         // at Y 180 fails because 172 >= 170. Both edges are exclusive.
         if (location.Y + 8 <= valueY || location.Y - 8 >= valueY)
         {
            isEnabled = false;
            return;
         }

         SelectedCell = cell;
         isEnabled = true;
      }

      /// <summary>
      /// Collects the cells, in row-major order from the start cell to the end cell, whose plotted
      /// Y lies strictly between the two drag Y positions.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      private void SelectPointsInRange(Point startPosition, Point endPosition)
      {
         MatrixWrapper matrix = null;
         if (ModifierMatrix != null)
         {
            matrix = ModifierMatrix;
         }
         else if (OriginalMatrix != null)
         {
            matrix = OriginalMatrix;
         }
         else
         {
            return;
         }

         // Corners are normalized before the cell lookup, so the start and end cells and the Y
         // test below all use the adjusted points.
         PointCollection.NormalizeCorners(ref startPosition, ref endPosition);
         Point startCell = GetCellFromPosition(startPosition.X, startPosition.Y);
         Point endCell = GetCellFromPosition(endPosition.X, endPosition.Y);

         if (startCell.Y < 0)
         {
            startCell.Y = 0;
         }

         if (endCell.Y < 0)
         {
            endCell.Y = 0;
         }

         int plotHeight = GetControlHeight(this) - topMargin - bottomMargin;
         double scale = plotHeight / (Maximum - Minimum);
         float baseline = (float)GetControlHeight(this) - (float)bottomMargin;

         // A new collection is made on each call, so the previous selection is replaced rather
         // than added to.
         currentValue = new PointCollection();
         for (int row = startCell.Y; row <= endCell.Y; row++)
         {
            for (int column = 0; column < GetElementSize(AxisX); column++)
            {
               // On the first row, the columns to the left of the start cell are skipped. On the
               // last row, the loop stops after the end column. Rows in between are scanned in
               // full.
               if (row == startCell.Y && column < startCell.X)
               {
                  continue;
               }

               if (row == endCell.Y && column > endCell.X)
               {
                  break;
               }

               float valueY = baseline - (float)((GetMatrixCell(matrix, row, column) - Minimum) * scale);
               // The test needs startPosition.Y > valueY > endPosition.Y. A cell plotted exactly
               // on either Y bound is not included.
               if (startPosition.Y > valueY && valueY > endPosition.Y)
               {
                  SetOrigin(currentValue, new Point(column, row));
               }
            }
         }

         // An empty result is stored as null, so callers test for null rather than for an empty
         // collection.
         if (GetSequenceNumber(currentValue) == 0)
         {
            currentValue = null;
         }
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static bool AlwaysTrue()
      {
         return true;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static bool AlwaysFalse()
      {
         return false;
      }

      /// <summary>
      /// Throws InvalidCastException if the argument is not a List&lt;PageNavigator&gt;. The same
      /// holds, with each helper's own type, for the other casting helpers below.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void ClearList(object list)
      {
         ((List<PageNavigator>)list).Clear();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void InvalidateControl(object control)
      {
         ((Control)control).Invalidate();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static Color GetBackColor2(object scheme)
      {
         return ((GridColorScheme)scheme).BackColor;
      }

      /// <summary>
      /// Uses SlimDX's explicit Color to Color4 conversion.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static Color4 ToColor4(Color color)
      {
         return (Color4)color;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void SetColor4BackColor(object host, Color4 color)
      {
         ((Core2.RenderHost)host).BackColor = color;
      }

      /// <summary>
      /// Delegate.Combine returns the other argument when one is null, and null when both are.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object CombineDelegates(object first, object second)
      {
         return Delegate.Combine((Delegate)first, (Delegate)second);
      }

      /// <summary>
      /// Delegate.Remove returns null when the last handler is removed, so the result can be null.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object RemoveDelegate(object source, object value)
      {
         return Delegate.Remove((Delegate)source, (Delegate)value);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void InitializeStatics()
      {
         Diagnostics2.Bootstrapper.Initialize();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static System.Type GetTypeFromHandle(RuntimeTypeHandle handle)
      {
         return System.Type.GetTypeFromHandle(handle);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void SetControlStyle(object control, ControlStyles style, bool value)
      {
         ((AddressRulerControl)control).SetStyle(style, value);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void SetTabStop(object control, bool value)
      {
         ((Control)control).TabStop = value;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void UpdateControlStyles(object control)
      {
         ((AddressRulerControl)control).UpdateStyles();
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void SetContextMenuStrip(object control, object menu)
      {
         ((Control)control).ContextMenuStrip = (ContextMenuStrip)menu;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void SetControlText(object control, object text)
      {
         ((Control)control).Text = (string)text;
      }

      /// <summary>
      /// Subscribes the handler to the scheme's Changed event, not to any click event.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void AddClickHandler(object scheme, object handler)
      {
         ((GridColorScheme)scheme).Changed += (EventHandler)handler;
      }

      /// <summary>
      /// Returns the texture created from the bitmap as object, and callers cast it back.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object ApplyBitmap(object renderer, object bitmap)
      {
         return ((DirectXText.TextRenderer)renderer).CreateTextureFromBitmap((Bitmap)bitmap);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void SetControlBackColor(object control, Color color)
      {
         ((Control)control).BackColor = color;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void SetRenderMode(object strip, ToolStripRenderMode mode)
      {
         ((ToolStrip)strip).RenderMode = mode;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void SetRenderer(object strip, object renderer)
      {
         ((ToolStrip)strip).Renderer = (ToolStripRenderer)renderer;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void SuspendControlLayout(object control)
      {
         ((Control)control).SuspendLayout();
      }

      /// <summary>
      /// Same body as SuspendControlLayout: it calls SuspendLayout at once.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void SuspendControlLayoutDeferred(object control)
      {
         ((Control)control).SuspendLayout();
      }

      /// <summary>
      /// Returns the strip's live item collection, so AddItemRange on the result changes the strip
      /// itself.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetItems(object strip)
      {
         return ((ToolStrip)strip).Items;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void AddItemRange(object items, object range)
      {
         ((ToolStripItemCollection)items).AddRange((ToolStripItem[])range);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void SetControlName(object control, object name)
      {
         ((Control)control).Name = (string)name;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void SetControlSize(object control, Size size)
      {
         ((Control)control).Size = size;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void SetCheckOnClick(object item, bool value)
      {
         ((ToolStripMenuItem)item).CheckOnClick = value;
      }
   }
}
