/*
 * Provides one-line static helpers on the form. Each helper takes its arguments as object, casts
 * them to a concrete WinForms or application type, and does a single property read, property write
 * or method call. Callers go through these helpers instead of touching the members directly, so
 * handing one the wrong type fails at the cast with InvalidCastException. The helpers share no
 * state and need no call order, except the enumerator helpers, which follow the usual MoveNext,
 * then Current, then Dispose sequence. NoInlining on every helper keeps it a separate call that
 * the JIT does not fold into its caller.
 */
using Diagnostics2;
using SpinnerControls;
using App.Graphing.Data;
using App.Renaming;
using ChildSources;
using App.Graphing.Addressing;
using Items3;
using MapRecordAdapters;
using App.Graphing.Formatting;
using CacheMode;
using Xml.Nodes;
using App.Navigation;
using DocumentModel;
using Lists3;
using TreeViewNodes;
using Items;
using App.MapTree;
using ParentRefs;
using Actions;
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
namespace App.MapSettings
{
	public partial class MainForm : Form
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RunBootstrap()
		{
			// Forwards straight to Bootstrapper.Initialize, with no arguments and no result.
			Bootstrapper.Initialize();
		}

		/// <summary>
		/// Sets only the lower bound, and the long passes through unchanged; the upper bound is
		/// written by SetRangeMaximum.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetRangeMinimum(object a, long b)
		{
			((NumericSpinner)a).Minimum = b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetRangeMaximum(object a, long b)
		{
			((NumericSpinner)a).Maximum = b;
		}

		/// <summary>
		/// Returns a constant, but because inlining is disabled the caller still makes a real call
		/// to get it.
		/// </summary>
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

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsControlVisible(object a)
		{
			// Visible on a WinForms control reads false whenever any parent is hidden, even if the
			// control's own flag was set to true.
			return ((Control)a).Visible;
		}

		/// <summary>
		/// On a form shown with ShowDialog, Close hides it rather than disposing it, so
		/// DisposeComponent is a separate step.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CloseForm(object a)
		{
			((Form)a).Close();
		}

		/// <summary>
		/// Casts to Component, so any form or control is accepted; disposing a form or control also
		/// disposes its child controls.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DisposeComponent(object a)
		{
			((Component)a).Dispose();
		}

		/// <summary>
		/// Writes the form's Map property, so the argument must be a PageNavigator or null; GetMap
		/// reads the same property back.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMap(object a, object b)
		{
			((MainForm)a).Map = (PageNavigator)b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetComboItems(object a)
		{
			// Returns the combo box's live item collection rather than a copy, so ClearComboItems,
			// AddComboRange, AddComboItem, GetComboCount and GetComboItemAt all act on what the
			// box shows.
			return ((ComboBox)a).Items;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ClearComboItems(object a)
		{
			((ComboBox.ObjectCollection)a).Clear();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ReadCurrentLabel(object a)
		{
			// Returns the Store held by a NameMapper. ReadCurrentRecord takes an AutocompleteStore
			// and returns its GetNames() result.
			return ((NameMapper)a).Store;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ReadCurrentRecord(object a)
		{
			return ((AutocompleteStore)a).GetNames();
		}

		/// <summary>
		/// The second argument must be an object[]. A string[] also passes the cast through array
		/// covariance, but a List or other collection throws InvalidCastException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddComboRange(object a, object b)
		{
			((ComboBox.ObjectCollection)a).AddRange((object[])b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddRootNode(object a, object b)
		{
			((MainForm)a).SetSelectedNode((TreeNode)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RefreshTree(object a)
		{
			((MainForm)a).RefreshPageView();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DialogResult ShowAsDialog(object a)
		{
			// ShowDialog blocks until the form closes and then returns its DialogResult.
			return ((Form)a).ShowDialog();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMap(object a)
		{
			return ((MainForm)a).Map;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetNodeName(object a)
		{
			// A DataRecord's name, title and address are read by three separate helpers;
			// SetNodeName, RegisterName and SetNodeAddress write the same three members.
			return ((DataRecord)a).Name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlText(object a, object b)
		{
			((Control)a).Text = (string)b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetNodeData(object a)
		{
			return ((DataRecord)a).GetTitle();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetNodeAddress(object a)
		{
			return ((DataRecord)a).Address;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static decimal ToDecimal(int a)
		{
			// The int-to-decimal conversion is exact for every int, so 42 becomes 42m with no
			// rounding before it reaches SetNumericValue.
			return a;
		}

		/// <summary>
		/// Setting NumericUpDown.Value outside Minimum..Maximum throws ArgumentOutOfRangeException
		/// instead of clamping the value.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetNumericValue(object a, decimal b)
		{
			((NumericUpDown)a).Value = b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ReadNextEntry(object a)
		{
			// Returns the navigator's Page; ReadStoredValue reads PendingPage and HasMoreEntries
			// reads IsEnabled from the same navigator.
			return ((PageNavigator)a).Page;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetRecordSize(object a)
		{
			return ((Axis)a).Size;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ReadStoredValue(object a)
		{
			return ((PageNavigator)a).PendingPage;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool HasMoreEntries(object a)
		{
			return ((PageNavigator)a).IsEnabled;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetCheckBoxChecked(object a, bool b)
		{
			((CheckBox)a).Checked = b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetNextToken(object a)
		{
			return ((MapRecordAdapter)a).ResolveDocument();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsSameObject(object a, object b)
		{
			// Both arguments are cast to DocumentNode first, so == binds to DocumentNode's
			// equality operator rather than to a plain object comparison.
			return (DocumentNode)a == (DocumentNode)b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetParentNode(object a)
		{
			return ((DataRecord)a).Parent;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetChildNodes(object a)
		{
			return ((DataRecord)a).GetFormatCode();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double GetScaledValue(object a)
		{
			// Factor, Offset and Precision of a DataFormatAdapter are read here; StoreScaledValue,
			// StoreRatio and StoreByteValue write the same three properties.
			return ((DataFormatAdapter)a).Factor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object FormatText(object a, object b)
		{
			// Because b is typed object, this binds to the single-argument String.Format overload
			// even when b holds an array. The format may therefore use only {0}: "{0} km" with 5
			// gives "5 km", while a {1} placeholder throws FormatException.
			return string.Format((string)a, b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double GetRatio(object a)
		{
			return ((DataFormatAdapter)a).Offset;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static byte GetByteValue(object a)
		{
			return ((DataFormatAdapter)a).Precision;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double GetElementScale(object a)
		{
			return ((MapRecordAdapter)a).GetScale();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double GetRate(object a)
		{
			return ((MapRecordAdapter)a).GetOffset();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DataTypeKind GetNodeType(object a)
		{
			// Does not read a single property; the form's ToDialogKind derives the kind from the
			// whole adapter, and SetNodeType writes a kind back through ApplyDialogKind.
			return ToDialogKind((DataFormatAdapter)a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsSigned(object a)
		{
			return ((DataFormatAdapter)a).Signed;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsReciprocal(object a)
		{
			return ((DataFormatAdapter)a).Reciprocal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetRadioChecked(object a, bool b)
		{
			((RadioButton)a).Checked = b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlEnabled(object a, bool b)
		{
			((Control)a).Enabled = b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static decimal GetNumericValue(object a)
		{
			// Returns the raw decimal; ToInt32Value converts it when an int is needed.
			return ((NumericUpDown)a).Value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object TrimText(object a)
		{
			// The cast accepts null, but Trim on null then throws NullReferenceException. "  12 "
			// becomes "12".
			return ((string)a).Trim();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object JoinThreeParts(object a, object b, object c)
		{
			// string.Concat treats a null part as empty, so joining "a", null and "c" yields "ac".
			// JoinTwoParts behaves the same way.
			return string.Concat((string)a, (string)b, (string)c);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetTreeNodes(object a)
		{
			return ((TreeView)a).Nodes;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetNodeAt(object a, int b)
		{
			// An index outside 0..Count-1 throws ArgumentOutOfRangeException.
			return ((TreeNodeCollection)a)[b];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetChildren(object a)
		{
			return ((TreeNode)a).Nodes;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetNodeEnumerator(object a)
		{
			// The enumerator returned here is driven by AdvanceEnumerator and
			// GetEnumeratorCurrent. MoveNext must return true before Current is valid, and a false
			// result ends the walk.
			return ((TreeNodeCollection)a).GetEnumerator();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetEnumeratorCurrent(object a)
		{
			return ((IEnumerator)a).Current;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static NodeKind.NodeKind GetXmlNodeKind(object a)
		{
			return ((FolderNode)a).NodeType;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ReadBlockData(object a)
		{
			return ((ProjectTreeNode)a).Document;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetValueAt(object a, int b)
		{
			return ((DocumentNode)a).FindElement(b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetElementTitle(object a)
		{
			return ((IElement)a).GetTitle2();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool AreStringsEqual(object a, object b)
		{
			// String == compares contents ordinally, not references. Two nulls are equal, but null
			// and "" are not.
			return (string)a == (string)b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetNodeText(object a)
		{
			return ((TreeNode)a).Text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int AddComboItem(object a, object b)
		{
			// Add returns the index where the item was placed, for example 0 on an empty
			// collection.
			return ((ComboBox.ObjectCollection)a).Add(b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool AreDifferentObjects(object a, object b)
		{
			// Casts both arguments to DocumentNode, so != uses that type's operator, just as
			// IsSameObject does for ==.
			return (DocumentNode)a != (DocumentNode)b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool AdvanceEnumerator(object a)
		{
			return ((IEnumerator)a).MoveNext();
		}

		/// <summary>
		/// The cast to IDisposable throws InvalidCastException if the object passed in does not
		/// implement it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ReleaseResource(object a)
		{
			((IDisposable)a).Dispose();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetComboCount(object a)
		{
			return ((ComboBox.ObjectCollection)a).Count;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool AreStringsDifferent(object a, object b)
		{
			return (string)a != (string)b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetComboItemAt(object a, int b)
		{
			return ((ComboBox.ObjectCollection)a)[b];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetSelectedIndex(object a, int b)
		{
			((ListControl)a).SelectedIndex = b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object JoinTwoParts(object a, object b)
		{
			return string.Concat((string)a, (string)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ReadTextToken(object a)
		{
			return ((ContextTreeNode)a).GetParentGroup();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetRecordName(object a)
		{
			return ((NodeCollection)a).Name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetControlText(object a)
		{
			return ((Control)a).Text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object LookupByName(object a, object b)
		{
			return ((NameMapper)a).ResolveName((string)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetNodeName(object a, object b)
		{
			((DataRecord)a).Name = (string)b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RegisterName(object a, object b)
		{
			((DataRecord)a).SetTitle((string)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int ToInt32Value(decimal a)
		{
			// The explicit cast truncates toward zero, so 3.7m becomes 3 and -3.7m becomes -3. A
			// value beyond the int range throws OverflowException.
			return (int)a;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SkipEntries(object a, int b)
		{
			((Axis)a).SetSize(b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetNodeAddress(object a, int b)
		{
			((DataRecord)a).Address = b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsCheckBoxChecked(object a)
		{
			return ((CheckBox)a).Checked;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ApplyFlag(object a, bool b)
		{
			((PageNavigator)a).IsEnabled = b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double ParseDouble(object a)
		{
			return Convert.ToDouble((string)a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void StoreScaledValue(object a, double b)
		{
			((DataFormatAdapter)a).Factor = b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void StoreRatio(object a, double b)
		{
			((DataFormatAdapter)a).Offset = b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static byte ParseByte(object a)
		{
			// Convert.ToByte accepts only 0 to 255: "255" gives 255, "256" throws
			// OverflowException, and null gives 0.
			return Convert.ToByte((string)a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void StoreByteValue(object a, byte b)
		{
			((DataFormatAdapter)a).Precision = b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetSigned(object a, bool b)
		{
			((DataFormatAdapter)a).Signed = b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetReciprocal(object a, bool b)
		{
			((DataFormatAdapter)a).Reciprocal = b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsRadioChecked(object a)
		{
			return ((RadioButton)a).Checked;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetNodeType(object a, DataTypeKind b)
		{
			// Delegates to the form's ApplyDialogKind instead of assigning a single property,
			// mirroring how GetNodeType reads the kind.
			ApplyDialogKind((DataFormatAdapter)a, b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetElementOffset(object a, double b)
		{
			((MapRecordAdapter)a).SetOffset(b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMidValue(object a, double b)
		{
			((MapRecordAdapter)a).SetScale(b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int FindTextIndex(object a, object b)
		{
			// IndexOf(string) uses a culture-sensitive comparison and returns -1 when the text is
			// absent, or 0 for an empty search string. For "abc=def" and "=" it gives 3;
			// ExtractSubstring(s, 0, 3) then yields "abc" and ExtractTail(s, 4) yields "def".
			return ((string)a).IndexOf((string)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ExtractSubstring(object a, int b, int c)
		{
			// Throws ArgumentOutOfRangeException when start plus length runs past the end of the
			// string.
			return ((string)a).Substring(b, c);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ExtractTail(object a, int b)
		{
			return ((string)a).Substring(b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ReadRecordHeader(object a)
		{
			return ((EditableTreeView)a).GetModel();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object FindOrCreateTreeNode(object a, object b)
		{
			return ((TreeSynchronizer)a).FindOrCreateNode((string)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void MergeNodeRecord(object a, object b, object c, object d)
		{
			((EditableTreeView)a).AddNodeToGroup((TreeNode)b, (NodeCollection)c, (DocumentNode)d);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetSystemFlag(object a, bool b)
		{
			((DataRecord)a).System = b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetSelectedIndex(object a)
		{
			return ((ListControl)a).SelectedIndex;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AttachNodeRecord(object a, object b, object c)
		{
			((EditableTreeView)a).LoadChildNodes((TreeNode)b, (NodeCollection)c);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void BindNodeValue(object a, object b, ItemKind c, object d)
		{
			((EditableTreeView)a).AddNode((string)b, c, (TreeNode)d);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetDialogResult(object a, DialogResult b)
		{
			((Form)a).DialogResult = b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CloseWindow(object a)
		{
			((Form)a).Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double GetWeight(object a)
		{
			// Reads the adapter's Minimum as a double; GetOffset reads Maximum, and no helper here
			// writes either one.
			return ((DataFormatAdapter)a).Minimum;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double GetOffset(object a)
		{
			return ((DataFormatAdapter)a).Maximum;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool ContainsText(object a, object b)
		{
			// Contains uses an ordinal comparison, so case matters: "Map" does not contain "map".
			return ((string)a).Contains((string)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object SplitText(object a, object b, StringSplitOptions c)
		{
			// The separators must arrive as a string[]. Splitting "a,,b" on "," gives "a" and "b"
			// with RemoveEmptyEntries, while None keeps the empty middle entry.
			return ((string)a).Split((string[])b, c);
		}
	}
}
