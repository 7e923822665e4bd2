/*
 * Builds parts of a WinForms context menu for a tree node, and in UpdateFeatures applies a kind
 * change to the node's maps. Each menu builder first fills a small handler object with the
 * TreeNodeInfo and this builder, then wires menu events to that object's methods so the clicks can
 * act later. BuildLayerMenu lists the nodes ranked by the ItemRanker assist. BuildMainMenu picks
 * one of two three-item submenus. BuildToolbar adds a search combo box filled from the NameMapper
 * assist. Finished menus are appended to contextMenu's items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using App.Graphing.Data;
using App.Renaming;
using AssistHost;
using Contexts;
using DocumentModel;
using Items;
using Ranking;
using Resources2;

namespace MapMenus
{
	public partial class ContextMenuBuilder
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BuildLayerMenu(TreeNodeInfo a)
		{
			// One FlagProvider is shared by every Forwarders created below, so all click handlers
			// see the same document and owner.
			FlagProvider state = new FlagProvider();
			state.document = a;
			state.Owner = this;
			IDictionary<DocumentNode, double> scores = ((AssistManager)GetLabel(container)).GetAssist<ItemRanker>().GetScores(state.document.Kind);
			ICollection<DocumentNode> nodes = scores.Keys;
			// With no ranked nodes, nothing is added to the context menu.
			if (!nodes.Any())
			{
				return;
			}
			ToolStripMenuItem menu = new ToolStripMenuItem(Localization3.StringTable.GetFormatName(29268), (Image)GetImageAt(GetImages(((PopupForm)resources).ButtonImages), 0));
			SetForeColor(menu, GetLightGray());
			foreach (DocumentNode node in nodes)
			{
				// Only nodes for which IsNotEqual against the kind's source holds get an item; the
				// rest are skipped.
				if (!IsNotEqual(GetSource(state.document.Kind), node))
				{
					continue;
				}
				Forwarders forwarder = new Forwarders();
				forwarder.Flags = state;
				ToolStripMenuItem item = new ToolStripMenuItem();
				SetText(item, GetDisplayName(node));
				// The item's colour comes from that node's own score, through GetColorForValue.
				SetForeColor(item, GetColorForValue(scores[node]));
				// Each item has its own forwarder, so a click acts on the node shown on that item.
				forwarder.groupToMove = node;
				AddClickHandler(item, new EventHandler(forwarder.OnMoveGroup));
				AddItem(GetDropDownItems(menu), item);
			}
			// If every candidate was skipped, the empty submenu is not attached.
			if (GetCount(GetDropDownItems(menu)) <= 0)
			{
				return;
			}
			AddItem(GetToolStripItems(contextMenu), menu);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateFeatures(TreeNodeInfo a, Actions.ItemKind b)
		{
			// When the kind's system flag is set, the node is first added through AddTreeNode and
			// the flag is cleared, before InsertNode runs.
			if (GetSystemFlag(a.Kind))
			{
				AddTreeNode(GetNextValue(GetMaps(GetSubject(container))), a.Node, GetControlledValue(GetMaps(GetSubject(container))));
				SetSystemFlag(a.Kind, false);
			}
			InsertNode(GetNextValue(GetMaps(GetSubject(container))), GetItemName(a.Kind), b, a.Node);
			DocumentNode source = (DocumentNode)GetSource(a.Kind);
			PageNavigator[] series;
			// The Yes/No prompt appears only when TryGetSeries finds a series. Its text puts the
			// series length between two localized strings. A No answer skips the loop, but the
			// reset below still runs.
			if (TryGetSeries(a, out series)
				&& ShowMessage(ConcatThree(Localization3.StringTable.GetFormatName(29298), (object)series.Length, Localization3.StringTable.GetFormatName(29322)), Localization3.StringTable.GetFormatName(29468), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				PageNavigator[] pages = series;
				for (int i = 0; i < pages.Length; i++)
				{
					PageNavigator page = pages[i];
					object parent = GetParent(source);
					if (parent == null)
					{
						parent = GetControlledValue(GetMaps(GetSubject(container)));
					}
					NodeCollection collection = (NodeCollection)parent;
					// Each page in the series gets its system flag cleared and takes the same item
					// name as the kind.
					ContainsItem(GetControlledValue(GetMaps(GetSubject(container))), page, source);
					SetSystemFlag(page, false);
					SetName(page, GetItemName(a.Kind));
				}
				AddChild(GetNextValue(GetMaps(GetSubject(container))), GetControlledValue(GetMaps(GetSubject(container))));
			}
			// Runs on every path, whether or not the series was handled.
			ResetState(GetFirstNode(container));
			ClearNodes(container);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void BuildMainMenu(TreeNodeInfo a)
		{
			MenuHandlers handlers = new MenuHandlers();
			handlers.map = a;
			handlers.owner = this;
			ToolStripMenuItem menu;
			ToolStripMenuItem first;
			ToolStripMenuItem second;
			ToolStripMenuItem third;
			// A set system flag gives the first submenu, wired to OnSelectFirst, OnSelectSecond
			// and OnSelectThird, and returns early.
			if (GetSystemFlag(handlers.map.Kind))
			{
				menu = new ToolStripMenuItem(Localization3.StringTable.GetFormatName(29492), (Image)GetImageAt(GetImages(((PopupForm)resources).ButtonImages), 0));
				SetForeColor(menu, GetLightGray());
				AddItem(GetToolStripItems(contextMenu), menu);
				first = new ToolStripMenuItem(Localization3.StringTable.GetFormatName(29528));
				second = new ToolStripMenuItem(Localization3.StringTable.GetFormatName(29564));
				third = new ToolStripMenuItem(Localization3.StringTable.GetFormatName(29600));
				SetForeColor(first, GetLightGoldenrodYellow());
				SetForeColor(second, GetLightGoldenrodYellow());
				SetForeColor(third, GetLightGoldenrodYellow());
				AddClickHandler(first, new EventHandler(handlers.OnSelectFirst));
				AddClickHandler(second, new EventHandler(handlers.OnSelectSecond));
				AddClickHandler(third, new EventHandler(handlers.OnSelectThird));
				AddItem(GetDropDownItems(menu), first);
				AddItem(GetDropDownItems(menu), second);
				AddItem(GetDropDownItems(menu), third);
				return;
			}
			// Otherwise the second submenu is built only when IsEqual finds the kind's source
			// equal to null. Any other kind gets no menu here.
			if (!IsEqual(GetSource(handlers.map.Kind), null))
			{
				return;
			}
			menu = new ToolStripMenuItem(Localization3.StringTable.GetFormatName(29626), (Image)GetImageAt(GetImages(((PopupForm)resources).ButtonImages), 0));
			SetForeColor(menu, GetLightGray());
			AddItem(GetToolStripItems(contextMenu), menu);
			first = new ToolStripMenuItem(Localization3.StringTable.GetFormatName(29668));
			second = new ToolStripMenuItem(Localization3.StringTable.GetFormatName(29704));
			third = new ToolStripMenuItem(Localization3.StringTable.GetFormatName(29740));
			SetForeColor(first, GetLightGoldenrodYellow());
			SetForeColor(second, GetLightGoldenrodYellow());
			SetForeColor(third, GetLightGoldenrodYellow());
			AddClickHandler(first, new EventHandler(handlers.OnSelectFirstAgain));
			AddClickHandler(second, new EventHandler(handlers.OnSelectSecondAgain));
			AddClickHandler(third, new EventHandler(handlers.OnSelectThirdAgain));
			AddItem(GetDropDownItems(menu), first);
			AddItem(GetDropDownItems(menu), second);
			AddItem(GetDropDownItems(menu), third);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BuildToolbar(TreeNodeInfo a)
		{
			SearchBoxHandlers search = new SearchBoxHandlers();
			search.map = a;
			search.owner = this;
			ToolStripComboBox box = new ToolStripComboBox();
			SetBackColor(box, GetMenuBackColor());
			SetForeColor(box, GetWhite());
			SetAutoCompleteMode(box, AutoCompleteMode.Suggest);
			SetAutoCompleteSource(box, AutoCompleteSource.ListItems);
			search.textBox = box;
			// The combo items are the NameMapper records cast to object, so the box accepts them
			// whatever their record type.
			AddComboItems(GetComboItems(search.textBox), ((IEnumerable)GetRecords(GetEntries(((AssistManager)GetLabel(container)).GetAssist<NameMapper>()))).Cast<object>().ToArray());
			SetWidth(GetComboBox(search.textBox), 200);
			// This foreground colour replaces the white set when the box was created.
			SetForeColor(search.textBox, MakeColor(255, 96, 0, 0));
			SetFlatStyle(search.textBox, FlatStyle.Flat);
			SetText(search.textBox, search.map.DisplayName);
			AddSelectedIndexChanged(search.textBox, new EventHandler(search.OnSearchChanged));
			// The key handler is attached to the KeyUp event.
			AddKeyUpHandler(search.textBox, new KeyEventHandler(search.OnSearchKeyDown));
			AddItem(GetToolStripItems(contextMenu), search.textBox);
			// A separator is placed after the search box.
			AddItem(GetToolStripItems(contextMenu), new ToolStripSeparator());
		}
	}
}
