/*
 * Builds the tree-node menus and popup for map items and carries out the edits those menus lead
 * to: renaming an item, filling a map with one value, and linking consecutive address blocks. Each
 * menu builder stores the node, and usually this builder, in a small handler object whose methods
 * become the click handlers. The menu-building methods add their result to the shared contextMenu,
 * and ShowAt positions the resources form. Renaming and block linking both end by resetting the
 * container's first node and clearing its nodes.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using App.Graphing.Data;
using App.Graphing.Formatting;
using App.Graphing.Matrices;
using App.Navigation;
using App.Renaming;
using AssistHost;
using Contexts;
using Contexts2;
using DeviceMessages;
using Localization3;
using ProjectWorkspace;
using Resources2;
using ValueEncoding2;

namespace MapMenus {
	public partial class ContextMenuBuilder {
		#region UI
		[MethodImpl (MethodImplOptions.NoInlining)] private TreeNodeInfo ResolveNode ( TreeNodeInfo node, string name ) {
			NameEditHandlers handlers = new NameEditHandlers ();
			handlers.Document = node;
			handlers.name = name;
			string itemName = ( string ) GetItemName ( handlers.Document.Kind );
			// The name is replaced by the NameMapper's lookup result, so the undo description, the
			// applied name and the node text all use the mapped name rather than the argument.
			handlers.name = ( string ) FindByName ( ( ( AssistManager ) GetLabel ( container ) ).GetAssist<NameMapper> (), handlers.name );
			// A kind with a source is renamed as an item and labelled on its parent node; a kind
			// without one is renamed as a node and labelled on the node itself.
			if ( !IsEqual ( GetSource ( handlers.Document.Kind ), null ) )
			{
				object session = GetCurrentValue ( container );
				( ( ProjectSession ) session ).ExecuteAction ( new System.Action ( handlers.ApplyNameToItem ), ( string ) FormatThree ( StringTable.GetFormatName ( 29866 ), itemName, handlers.name ), false, false );
				// Only a parent that is a ProjectTreeNode is relabelled; any other parent keeps
				// its text.
				if ( GetNodeParent ( handlers.Document.Node ) is ProjectTreeNode )
				{
					SetNodeText ( GetNodeParent ( handlers.Document.Node ), ConcatFour ( handlers.name, StringTable.GetFormatName ( 29924 ), WrapObject ( GetSource ( handlers.Document.Kind ) ), StringTable.GetFormatName ( 29930 ) ) );
				}
			}
			else
			{
				object session = GetCurrentValue ( container );
				( ( ProjectSession ) session ).ExecuteAction ( new System.Action ( handlers.ApplyNameToNode ), ( string ) FormatThree ( StringTable.GetFormatName ( 29766 ), itemName, handlers.name ), false, false );
				// The label also carries both map dimensions: a kind with 16 values and 8 items
				// passes 16 and 8 as the two size arguments.
				SetNodeText ( handlers.Document.Node, FormatFour ( StringTable.GetFormatName ( 29820 ), handlers.name, ( object ) GetSize ( GetValues ( handlers.Document.Kind ) ), ( object ) GetSize ( GetItemList ( handlers.Document.Kind ) ) ) );
			}
			// After either branch the container is reset and cleared, and the NameMapper is asked
			// to reload with a null argument.
			ResetState ( GetFirstNode ( container ) );
			ClearNodes ( container );
			( ( AssistManager ) GetLabel ( container ) ).GetAssist<NameMapper> ().LoadNames ( null );
			// Serialization is optional and only happens when an exporter has been set.
			if ( exporter != null )
			{
				Serialize2 ( exporter, handlers.Document.Kind, GetControlledSource ( GetInitialValue ( GetSubject ( container ) ) ), GetControlledTarget ( GetPayload ( GetStorage ( GetSubject ( container ) ) ) ) );
			}
			// The same node object that was passed in is returned.
			return handlers.Document;
		}
		/// <summary>
		/// Builds one root entry with the image at index 5 of the form's button images, holding
		/// four commands with a separator before the last. Every call appends another root to
		/// contextMenu.
		/// </summary>
		[MethodImpl (MethodImplOptions.NoInlining)] public void BuildContextMenu ( TreeNodeInfo node ) {
			MenuHandlers2 handlers = new MenuHandlers2 ();
			handlers.Document = node;
			handlers.owner = this;
			System.Windows.Forms.ToolStripMenuItem rootItem = new System.Windows.Forms.ToolStripMenuItem ( StringTable.GetFormatName ( 29936 ), ( System.Drawing.Image ) GetImageAt ( GetImages ( ( ( PopupForm ) resources ).ButtonImages ), 5 ) );
			SetForeColor ( rootItem, GetLightGray () );
			System.Windows.Forms.ToolStripMenuItem resetItem = new System.Windows.Forms.ToolStripMenuItem ( StringTable.GetFormatName ( 29958 ) );
			SetForeColor ( resetItem, GetLightGray () );
			AddClickHandler ( resetItem, new System.EventHandler ( handlers.OnResetClick ) );
			AddItem ( GetDropDownItems ( rootItem ), resetItem );
			System.Windows.Forms.ToolStripMenuItem loadItem = new System.Windows.Forms.ToolStripMenuItem ( StringTable.GetFormatName ( 29978 ) );
			SetForeColor ( loadItem, GetLightGray () );
			AddClickHandler ( loadItem, new System.EventHandler ( handlers.OnLoadRange ) );
			AddItem ( GetDropDownItems ( rootItem ), loadItem );
			System.Windows.Forms.ToolStripMenuItem applyItem = new System.Windows.Forms.ToolStripMenuItem ( StringTable.GetFormatName ( 30018 ) );
			SetForeColor ( applyItem, GetLightGray () );
			AddClickHandler ( applyItem, new System.EventHandler ( handlers.OnApplyRange ) );
			AddItem ( GetDropDownItems ( rootItem ), applyItem );
			AddItem ( GetDropDownItems ( rootItem ), new System.Windows.Forms.ToolStripSeparator () );
			System.Windows.Forms.ToolStripMenuItem collectItem = new System.Windows.Forms.ToolStripMenuItem ( StringTable.GetFormatName ( 30058 ) );
			SetForeColor ( collectItem, GetLightGray () );
			AddClickHandler ( collectItem, new System.EventHandler ( handlers.OnCollectItems ) );
			AddItem ( GetDropDownItems ( rootItem ), collectItem );
			AddItem ( GetToolStripItems ( contextMenu ), rootItem );
		}
		#endregion
		#region UI
		/// <summary>
		/// The matrix has one row per entry in the values list and one column per entry in the item
		/// list. For example, 4 values, 3 items and value 0.5 give twelve cells of 0.5, written
		/// through the encoder at the node's address.
		/// </summary>
		[MethodImpl (MethodImplOptions.NoInlining)] public void DrawTiles ( TreeNodeInfo node, double value ) {
			ValueEncoder encoder = new ValueEncoder ( ( ObjectLink ) GetControlledOwner ( GetStorage ( GetSubject ( container ) ) ), ( DataFormatAdapter ) GetLinkedObject ( node.Kind ) );
			MatrixWrapper matrix = new MatrixWrapper ( GetSize ( GetValues ( node.Kind ) ), GetSize ( GetItemList ( node.Kind ) ) );
			for ( int row = 0; row < GetSize ( GetValues ( node.Kind ) ); row++ )
			{
				for ( int column = 0; column < GetSize ( GetItemList ( node.Kind ) ); column++ )
				{
					SetCell ( matrix, row, column, value );
				}
			}
			AttachItem ( encoder, matrix, GetAddress ( node.Kind ) );
		}
		[MethodImpl (MethodImplOptions.NoInlining)] public void BuildToolMenu ( TreeNodeInfo node ) {
			NavigationHandlers handlers = new NavigationHandlers ();
			handlers.Document = node;
			handlers.owner = this;
			// Nodes whose values or item list is a DeviceRecord get no entry at all.
			bool isDevice = GetItemList ( handlers.Document.Kind ) is DeviceRecord || GetValues ( handlers.Document.Kind ) is DeviceRecord;
			if ( isDevice )
			{
				return;
			}
			System.Windows.Forms.ToolStripMenuItem rootItem;
			// When IsNotEqual reports false for the source against null, a submenu with three open
			// commands is built; otherwise a single dismiss command is added.
			if ( !IsNotEqual ( GetSource ( handlers.Document.Kind ), null ) )
			{
				System.Windows.Forms.ToolStripMenuItem openItem = new System.Windows.Forms.ToolStripMenuItem ( StringTable.GetFormatName ( 30138 ) );
				SetForeColor ( openItem, GetLightGray () );
				rootItem = openItem;
				System.Windows.Forms.ToolStripMenuItem firstItem = new System.Windows.Forms.ToolStripMenuItem ( StringTable.GetFormatName ( 30182 ) );
				SetForeColor ( firstItem, GetLightGray () );
				AddClickHandler ( firstItem, new System.EventHandler ( handlers.OnOpenOne ) );
				System.Windows.Forms.ToolStripMenuItem secondItem = new System.Windows.Forms.ToolStripMenuItem ( StringTable.GetFormatName ( 30218 ) );
				SetForeColor ( secondItem, GetLightGray () );
				AddClickHandler ( secondItem, new System.EventHandler ( handlers.OnOpenTwo ) );
				System.Windows.Forms.ToolStripMenuItem thirdItem = new System.Windows.Forms.ToolStripMenuItem ( StringTable.GetFormatName ( 30254 ) );
				SetForeColor ( thirdItem, GetLightGray () );
				AddClickHandler ( thirdItem, new System.EventHandler ( handlers.OnOpenThree ) );
				AddToolStripItems ( GetDropDownItems ( rootItem ), new System.Windows.Forms.ToolStripMenuItem[] { firstItem, secondItem, thirdItem } );
			}
			else
			{
				rootItem = new System.Windows.Forms.ToolStripMenuItem ( StringTable.GetFormatName ( 30102 ) );
				SetForeColor ( rootItem, GetLightGray () );
				AddClickHandler ( rootItem, new System.EventHandler ( handlers.OnDismiss ) );
			}
			AddItem ( GetToolStripItems ( contextMenu ), rootItem );
		}
		[MethodImpl (MethodImplOptions.NoInlining)] private void ArrangeItems ( TreeNodeInfo node ) {
			// One block is items × values × the linked object's count; 8 × 16 × 2 gives 256.
			int blockSize = GetSize ( GetItemList ( node.Kind ) ) * GetSize ( GetValues ( node.Kind ) ) * GetCount2 ( GetLinkedObject ( node.Kind ) );
			PageNavigator current = node.Kind;
			// The condition address < length − blockSize keeps the whole next block inside the
			// data.
			while ( GetAddress ( current ) < GetLength ( GetValue ( GetControlledOwner ( GetStorage ( GetSubject ( container ) ) ) ) ) - blockSize )
			{
				int nextAddress = GetAddress ( current ) + blockSize;
				PageNavigator next = new PageNavigator ( current );
				SetAddress ( next, nextAddress );
				// Each candidate block is compared with the current one, and a distance above 20
				// ends the walk before that block is added.
				double distance = Interpolate ( GetValue ( GetControlledOwner ( GetStorage ( GetSubject ( container ) ) ) ), current, next );
				if ( distance > 20d )
				{
					break;
				}
				current = next;
				// Every accepted block is passed to ContainsItem on the node's source, and the
				// walk continues from it.
				ContainsItem ( GetSource ( node.Kind ), next );
			}
			// After the walk the maps get a new child, and the container is reset and cleared.
			AddChild ( GetNextValue ( GetMaps ( GetSubject ( container ) ) ), GetControlledValue ( GetMaps ( GetSubject ( container ) ) ) );
			ResetState ( GetFirstNode ( container ) );
			ClearNodes ( container );
		}
		#endregion
		/// <summary>
		/// The setter is private; within this code only ShowAt changes the value, setting it to
		/// true.
		/// </summary>
		public bool IsOpen {
			[MethodImpl (MethodImplOptions.NoInlining)] get {
				return isOpen;
			}
			[MethodImpl (MethodImplOptions.NoInlining)] private set {
				isOpen = value;
			}
		}
		[MethodImpl (MethodImplOptions.NoInlining)] public void ShowAt ( TreeNodeInfo node, System.Drawing.Point location ) {
			// The menu is initialized before the form is shown, so it is ready when it becomes
			// visible.
			InitializeMenu ( node );
			SetTopMost ( resources, true );
			if ( !IsVisible ( resources ) )
			{
				ShowControl ( resources );
			}
			// X comes from the argument but Y from the cursor, 15 pixels below it; a cursor Y of
			// 300 places the form at 315.
			SetFormLocation ( resources, new System.Drawing.Point ( location.X, GetCursorPosition ().Y + 15 ) );
			FocusControl ( resources );
			IsOpen = true;
		}
	}
}
