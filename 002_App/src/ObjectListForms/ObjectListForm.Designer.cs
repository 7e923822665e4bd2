using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Addressing;
using App.Grid;
using Columns;
using ElementSets;
using Localization3;
using MapTreeModel;
using Platform;
namespace ObjectListForms
{
  partial class ObjectListForm
  {
    private IContainer components = null;
    private ObjectListView listView;
    private ListColumn firstColumn;
    private ListColumn secondColumn;
    private ListColumn thirdColumn;
    private ListColumn fourthColumn;

    internal static void InitializeRuntime(){ Diagnostics2.Bootstrapper.Initialize(); }

    /// <summary>
    /// These helpers cast their object arguments to the expected type, so a wrong type throws
    /// InvalidCastException at the call site instead of at compile time.
    /// </summary>
    internal static void SetColumnFormatter(object a, object b) => ((ListColumn)a).ValueGetter = (RowValueGetter)b;
    internal static object GetSelectedObject(object a) => ((ObjectListView)a).SelectedObject;
    internal static int GetAddress(object a) => ((MapTreeNodeItem)a).Address;
    internal static void DisposeObject(object a) => ((System.IDisposable)a).Dispose();
    internal static System.Type TypeFromHandle(System.RuntimeTypeHandle a) => System.Type.GetTypeFromHandle(a);
    internal static void BeginComponentInit(object a) => ((System.ComponentModel.ISupportInitialize)a).BeginInit();
    internal static void SuspendControlLayout(object a) => ((System.Windows.Forms.Control)a).SuspendLayout();
    internal static System.Drawing.Color MakeColor(int a, int b, int c) => System.Drawing.Color.FromArgb(a, b, c);
    internal static void SetBackColor(object a, System.Drawing.Color b) => ((ObjectListView)a).AlternateRowBackColorValue = b;
    internal static object GetColumns(object a) => ((ObjectListView)a).Columns;
    internal static void AddColumns(object a, object b) => ((System.Windows.Forms.ListView.ColumnHeaderCollection)a).AddRange((System.Windows.Forms.ColumnHeader[])b);
    internal static object GetDefaultCursor() => System.Windows.Forms.Cursors.Default;
    internal static void SetCursor(object a, object b) => ((System.Windows.Forms.Control)a).Cursor = (System.Windows.Forms.Cursor)b;
    internal static void SetDock(object a, System.Windows.Forms.DockStyle b) => ((System.Windows.Forms.Control)a).Dock = b;
    internal static void SetFullRowSelect(object a, bool b) => ((System.Windows.Forms.ListView)a).FullRowSelect = b;
    internal static void SetGridLines(object a, bool b) => ((System.Windows.Forms.ListView)a).GridLines = b;
    internal static void SetHeaderStyle(object a, System.Windows.Forms.ColumnHeaderStyle b) => ((System.Windows.Forms.ListView)a).HeaderStyle = b;
    internal static void SetLocation(object a, System.Drawing.Point b) => ((System.Windows.Forms.Control)a).Location = b;
    internal static void SetName(object a, object b) => ((System.Windows.Forms.Control)a).Name = (string)b;
    internal static void SetShowGroups(object a, bool b) => ((ObjectListView)a).ShowGroups = b;
    internal static void SetSize(object a, System.Drawing.Size b) => ((System.Windows.Forms.Control)a).Size = b;
    internal static void SetTabIndex(object a, int b) => ((System.Windows.Forms.Control)a).TabIndex = b;
    internal static void SetUseAlternatingBackColors(object a, bool b) => ((ObjectListView)a).UseAlternatingBackColors = b;
    internal static void SetUseCompatibleStateImageBehavior(object a, bool b) => ((System.Windows.Forms.ListView)a).UseCompatibleStateImageBehavior = b;
    internal static void SetDeferredFlag(object a, bool b) => ((ObjectListView)a).vJ9BfBwDhyS = b;
    internal static void SetView(object a, System.Windows.Forms.View b) => ((ObjectListView)a).View = b;
    internal static void SetVirtualMode(object a, bool b) => ((System.Windows.Forms.ListView)a).VirtualMode = b;
    internal static void AddSelectionChangedHandler(object a, object b) => ((ObjectListView)a).SelectionChanged += (System.EventHandler)b;
    internal static void SetHeaderText(object a, object b) => ((System.Windows.Forms.ColumnHeader)a).Text = (string)b;
    internal static void SetWidth(object a, int b) => ((ListColumn)a).ColumnWidth = b;
    internal static void SetSortable(object a, bool b) => ((ListColumn)a).IsSortable = b;
    internal static void SetAutoScaleDimensions(object a, System.Drawing.SizeF b) => ((System.Windows.Forms.ContainerControl)a).AutoScaleDimensions = b;
    internal static void SetAutoScaleMode(object a, System.Windows.Forms.AutoScaleMode b) => ((System.Windows.Forms.ContainerControl)a).AutoScaleMode = b;
    internal static void SetClientSize(object a, System.Drawing.Size b) => ((System.Windows.Forms.Control)a).ClientSize = b;
    internal static object GetControls(object a) => ((System.Windows.Forms.Control)a).Controls;
    internal static void AddControl(object a, object b) => ((System.Windows.Forms.Control.ControlCollection)a).Add((System.Windows.Forms.Control)b);
    internal static void SetFont(object a, object b) => ((System.Windows.Forms.Control)a).Font = (System.Drawing.Font)b;
    internal static void SetControlName(object a, object b) => ((System.Windows.Forms.Control)a).Name = (string)b;
    internal static void SetControlText(object a, object b) => ((System.Windows.Forms.Control)a).Text = (string)b;
    internal static void AddLoadHandler(object a, object b) => ((System.Windows.Forms.UserControl)a).Load += (System.EventHandler)b;
    internal static void EndComponentInit(object a) => ((System.ComponentModel.ISupportInitialize)a).EndInit();
    internal static void ResumeControlLayout(object a, bool b) => ((System.Windows.Forms.Control)a).ResumeLayout(b);
    /// <summary>
    /// The formatting string comes from the string table and needs a {0} placeholder for the
    /// address; without one the address is silently dropped.
    /// </summary>
    internal static object FormatText(object a, object b) => string.Format((string)a, b);
    internal static int GetItemWidth(object a) => ((MapTreeNodeItem)a).GetWidth();
    internal static object GetInvariantCulture() => System.Globalization.CultureInfo.InvariantCulture;
    internal static int GetItemDepth(object a) => ((MapTreeNodeItem)a).GetDepth();
    /// <summary>
    /// The path column treats a null result here as "no record" and shows placeholder text.
    /// </summary>
    internal static object GetRecordValue(object a) => ((MapTreeNodeItem)a).GetParentItem();
    internal static object GetParent(object a) => ((MapEntity)a).Parent;
    internal static object GetHierarchyName(object a) => ((MapEntity)a).Name;
    /// <summary>
    /// string.Concat treats null arguments as empty, so a missing name or path does not throw here.
    /// </summary>
    internal static object ConcatText(object a, object b, object c) => string.Concat((string)a, (string)b, (string)c);
    internal static object GetItemName(object a) => ((ContainerNode)a).Name;

    #region Windows Form Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(TypeFromHandle(typeof(ObjectListForm).TypeHandle));
      listView = new ModuleListViewBase();
      firstColumn = new ListColumn();
      secondColumn = new ListColumn();
      thirdColumn = new ListColumn();
      fourthColumn = new ListColumn();
      BeginComponentInit(listView);
      SuspendControlLayout(this);
      listView.AllColumns.Add(firstColumn);
      listView.AllColumns.Add(secondColumn);
      listView.AllColumns.Add(thirdColumn);
      listView.AllColumns.Add(fourthColumn);
      SetBackColor(listView, MakeColor(255, 224, 192));
      AddColumns(GetColumns(listView), new System.Windows.Forms.ColumnHeader[] { firstColumn, secondColumn, thirdColumn, fourthColumn });
      SetCursor(listView, GetDefaultCursor());
      SetDock(listView, System.Windows.Forms.DockStyle.Fill);
      SetFullRowSelect(listView, true);
      SetGridLines(listView, true);
      SetHeaderStyle(listView, System.Windows.Forms.ColumnHeaderStyle.Nonclickable);
      SetLocation(listView, new System.Drawing.Point(0, 0));
      SetName(listView, StringTable.GetFormatName(23832));
      SetShowGroups(listView, false);
      SetSize(listView, new System.Drawing.Size(518, 412));
      SetTabIndex(listView, 0);
      SetUseAlternatingBackColors(listView, true);
      SetUseCompatibleStateImageBehavior(listView, false);
      SetDeferredFlag(listView, true);
      SetView(listView, System.Windows.Forms.View.Details);
      SetVirtualMode(listView, true);
      AddSelectionChangedHandler(listView, new System.EventHandler(ListView_SelectionChanged));
      firstColumn.ApplyCellPadding(default(System.Nullable<System.Drawing.Rectangle>));
      SetHeaderText(firstColumn, StringTable.GetFormatName(23862));
      SetWidth(firstColumn, 100);
      secondColumn.ApplyCellPadding(default(System.Nullable<System.Drawing.Rectangle>));
      SetHeaderText(secondColumn, StringTable.GetFormatName(23880));
      SetWidth(secondColumn, 100);
      thirdColumn.ApplyCellPadding(default(System.Nullable<System.Drawing.Rectangle>));
      SetHeaderText(thirdColumn, StringTable.GetFormatName(23910));
      SetWidth(thirdColumn, 210);
      SetSortable(thirdColumn, true);
      fourthColumn.ApplyCellPadding(default(System.Nullable<System.Drawing.Rectangle>));
      SetHeaderText(fourthColumn, StringTable.GetFormatName(23926));
      SetWidth(fourthColumn, 100);
      SetAutoScaleDimensions(this, new System.Drawing.SizeF(6F, 13F));
      SetAutoScaleMode(this, System.Windows.Forms.AutoScaleMode.Font);
      SetClientSize(this, new System.Drawing.Size(518, 412));
      AddControl(GetControls(this), listView);
      SetFont(this, new System.Drawing.Font(StringTable.GetFormatName(23942), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204))));
      SetControlName(this, StringTable.GetFormatName(23958));
      SetControlText(this, StringTable.GetFormatName(23990));
      AddLoadHandler(this, new System.EventHandler(ObjectListForm_Load));
      EndComponentInit(listView);
      ResumeControlLayout(this, false);
    }

    #endregion
  }
}
