/*
 * Shows a list of map tree items in a virtual list view and raises AddressSelected with the
 * address of the item the user selects. SetData hands the list straight to the view, and the
 * selection handler reads the selected object back from that view. Static helpers turn a row
 * object into address, width, depth and path text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Addressing;
using Blocks;
using Elements2;
using ElementSets;
using Localization3;
using MapTreeModel;
using Platform;
namespace ObjectListForms
{
  public partial class ObjectListForm: FentaNia.DockableForm
  {
    public event Action<int> AddressSelected;

    public void SetData(List<MapTreeNodeItem> data){ listView.SetObjects(data); }

    private void ObjectListForm_Load(object sender, EventArgs e){ }

    /// <summary>
    /// Nothing is raised when the selected object is not a MapTreeNodeItem or when no handler is
    /// attached.
    /// </summary>
    private void ListView_SelectionChanged(object sender, EventArgs e){ MapTreeNodeItem item = (GetSelectedObject(listView) as MapTreeNodeItem); if(item == null){ return; } if(AddressSelected != null){ AddressSelected(GetAddress(item)); } }

    /// <summary>
    /// The container's components are disposed only on an explicit Dispose, when disposing is true.
    /// </summary>
    protected override void Dispose(bool disposing){ if(disposing && components != null){ DisposeObject(components); } base.Dispose(disposing); }

    /// <summary>
    /// Non-item rows give an empty string. Otherwise the address is inserted into a format string
    /// from the table.
    /// </summary>
    private static object GetAddressText(object row){ MapTreeNodeItem item = (row as MapTreeNodeItem); if(item == null){ return ""; } return FormatText(StringTable.GetFormatName(24014), GetAddress(item)); }

    /// <summary>
    /// The invariant culture keeps the digits independent of the user's locale.
    /// </summary>
    private static object GetWidthText(object row){ MapTreeNodeItem item = (row as MapTreeNodeItem); if(item == null){ return StringTable.GetFormatName(24030); } return GetItemWidth(item).ToString((IFormatProvider)GetInvariantCulture()); }

    private static object GetDepthText(object row){ MapTreeNodeItem item = (row as MapTreeNodeItem); if(item == null){ return StringTable.GetFormatName(24036); } return GetItemDepth(item).ToString((IFormatProvider)GetInvariantCulture()); }

    private static object GetPathText(object row)
    {
      MapTreeNodeItem item = (row as MapTreeNodeItem);
      if(GetRecordValue(item) == null){ return StringTable.GetFormatName(24042); }
      string path = TaskExtensions2.TaskExtensions2.SelectAs<ContainerNode, string>(GetParent(GetRecordValue(item)), GetContainerName);
      // An ArchiveEntry parent shows only the entity name, and a BoundItem parent shows only the
      // path. Any other parent joins the path, a table string and the name.
      if(GetParent(GetRecordValue(item)) is ArchiveEntry){ return GetHierarchyName(GetRecordValue(item)); }
      if(GetParent(GetRecordValue(item)) is BoundItem){ return path; }
      return ConcatText(path, StringTable.GetFormatName(24062), GetHierarchyName(GetRecordValue(item)));
    }

    private static string GetContainerName(object node){ return (string)GetItemName(node); }

    /// <summary>
    /// Holds an address, a length and a short sample array. Its constructor runs the diagnostics
    /// bootstrap.
    /// </summary>
    internal class AddressedBuffer
    {
      private int address;
      private int length;
      private short[] samples;

      public int Address
      {
        get { return address; }
        set { address = value; }
      }

      public int GetLength(){ return length; }

      public void SetLength(int value){ length = value; }

      public short[] GetSamples(){ return samples; }

      public void SetSamples(short[] value){ samples = value; }

      public AddressedBuffer(){ InitializeRuntime(); }

      internal static void InitializeRuntime(){ Diagnostics2.Bootstrapper.Initialize(); }
    }

  }
}
