/*
 * Describes a three-level sort for a list view. Each level pairs a ListColumn with its own
 * SortOrder, and the object also carries header and footer text, a visibility flag and optional
 * comparers for the first two levels. The constructor runs the static initialization step first,
 * then fills every field through its setter. The comparers are not constructor parameters and stay
 * null until SetPrimaryComparer or SetSecondaryComparer is called. Reference-typed state is kept
 * in object fields and cast back in each getter, which works because each setter accepts only the
 * matching type.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Diagnostics2;
using Elements;
using Platform;
using Cells;
using Columns;

namespace Sorting2
{
  public partial class SortableColumn
  {
    private object sourceTable;
    private object keySelector;
    private SortOrder primarySortOrder;
    /// <summary>
    /// Compares Element values, while the secondary comparer below compares CellData; there is no
    /// comparer field for the third level.
    /// </summary>
    private IComparer<Element> primaryComparer;
    private IComparer<CellData> secondaryComparer;
    private object valueSelector;
    private SortOrder secondarySortOrder;
    private object labelSelector;
    private SortOrder tertiarySortOrder;
    private object headerText;
    private object footerText;
    private bool isVisible;

    /// <summary>
    /// Parameters map in pairs: b with c is the primary level, d with e the secondary and f with g
    /// the tertiary. a is the list view, h and i are the header and footer text, and j is the
    /// visibility flag.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public SortableColumn(ObjectListView a, ListColumn b, SortOrder c, ListColumn d, SortOrder e, ListColumn f, SortOrder g, string h, string i, bool j)
    {
      // Runs before any field is assigned; PrepareInstance has an empty body.
      InitializeSortState();
      PrepareInstance(this);
      this.SetSourceTable(a);
      this.SetKeySelector(b);
      this.SetPrimarySortOrder(c);
      this.SetValueSelector(d);
      this.SetSecondarySortOrder(e);
      this.SetLabelSelector(f);
      this.SetTertiarySortOrder(g);
      // Each setter only assigns its field, so setting visibility before the texts does not change
      // the result.
      this.SetIsVisible(j);
      this.SetHeaderText(h);
      this.SetFooterText(i);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName]
    public ObjectListView GetSourceTable()
    {
      // Returns null when no table was set, because casting a null object reference succeeds.
      return (ObjectListView) this.sourceTable;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName]
    public void SetSourceTable(ObjectListView a)
    {
      this.sourceTable = (object) a;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName]
    public ListColumn GetKeySelector()
    {
      return (ListColumn) this.keySelector;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName]
    public void SetKeySelector(ListColumn a)
    {
      this.keySelector = (object) a;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName]
    public SortOrder GetPrimarySortOrder()
    {
      return this.primarySortOrder;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName]
    public void SetPrimarySortOrder(SortOrder a)
    {
      this.primarySortOrder = a;
    }

    /// <summary>
    /// Null unless SetPrimaryComparer was called after construction.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName]
    public IComparer<Element> GetPrimaryComparer()
    {
      return this.primaryComparer;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName]
    public void SetPrimaryComparer(IComparer<Element> value)
    {
      this.primaryComparer = value;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName]
    public IComparer<CellData> GetSecondaryComparer()
    {
      return this.secondaryComparer;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName]
    public void SetSecondaryComparer(IComparer<CellData> value)
    {
      this.secondaryComparer = value;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName]
    public ListColumn GetValueSelector()
    {
      return (ListColumn) this.valueSelector;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName]
    public void SetValueSelector(ListColumn a)
    {
      this.valueSelector = (object) a;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName]
    public SortOrder GetSecondarySortOrder()
    {
      return this.secondarySortOrder;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName]
    public void SetSecondarySortOrder(SortOrder a)
    {
      this.secondarySortOrder = a;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName]
    public ListColumn GetLabelSelector()
    {
      return (ListColumn) this.labelSelector;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName]
    public void SetLabelSelector(ListColumn a)
    {
      this.labelSelector = (object) a;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName]
    public SortOrder GetTertiarySortOrder()
    {
      return this.tertiarySortOrder;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName]
    public void SetTertiarySortOrder(SortOrder a)
    {
      this.tertiarySortOrder = a;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName]
    public string GetHeaderText()
    {
      return (string) this.headerText;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName]
    public void SetHeaderText(string a)
    {
      this.headerText = (object) a;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName]
    public string GetFooterText()
    {
      return (string) this.footerText;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName]
    public void SetFooterText(string a)
    {
      this.footerText = (object) a;
    }

    /// <summary>
    /// A plain flag with no side effects, which the constructor always sets from j.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName]
    public bool GetIsVisible()
    {
      return this.isVisible;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName]
    public void SetIsVisible(bool a)
    {
      this.isVisible = a;
    }

    /// <summary>
    /// A shared static step that the constructor calls first on every instantiation.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void InitializeSortState()
    {
      Bootstrapper.Initialize();
    }
      /// <summary>
      /// Receives the new instance but does nothing with it.
      /// </summary>
      internal static void PrepareInstance(object a) { }
  }
}
