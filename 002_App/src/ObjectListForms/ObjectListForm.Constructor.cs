using App.Grid;

namespace ObjectListForms
{
  partial class ObjectListForm
  {
    /// <summary>
    /// Builds the list and gives each column its row getter: address, width, the group path (the
    /// wide, sortable third column) and depth.
    /// </summary>
    public ObjectListForm()
      : base("ObjectListForm")
    {
      InitializeComponent();
      SetColumnFormatter(firstColumn, new RowValueGetter(GetAddressText));
      SetColumnFormatter(secondColumn, new RowValueGetter(GetWidthText));
      SetColumnFormatter(thirdColumn, new RowValueGetter(GetPathText));
      SetColumnFormatter(fourthColumn, new RowValueGetter(GetDepthText));
    }
  }
}
