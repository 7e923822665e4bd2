/*
 * Rebuilds the items of the createdLabel combo box from the children of the first root node in
 * layerStore and picks which entry ends up selected. There are three modes, and each checks
 * exactly one of disabledFlagSource, collapseControl and checkControl; only RefreshNodes enables
 * progressBar. FillMatchingItems lists item nodes whose first stored value matches a size string
 * built from two numeric controls, and hands over to ApplyFilter when nothing matches. ApplyFilter
 * and RefreshNodes list top-level folders after a leading localized entry. In every mode, a
 * non-empty stored name can replace the computed selection when useDefault is false.
 */
namespace App.MapSettings
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using Items;
    using DocumentModel;
    using TreeViewNodes;
    using App.Navigation;
    using NodeKind;
    using Xml.Nodes;

    public partial class MainForm : Form
    {
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void FillMatchingItems(DocumentNode selected, bool useDefault = true)
        {
            // The match key is the first numeric value, trimmed, then the localized separator,
            // then the second trimmed value. For values 800 and 600 the key holds "800", the
            // separator and "600" in that order, and only nodes whose first stored value formats
            // to exactly that text are listed.
            decimal value = GetNumericValue(pageBorderColor);
            object widthText = TrimText(value.ToString());
            string separator = Localization3.StringTable.GetFormatName(26940);
            value = GetNumericValue(selectionColor);
            string sizeText = (string)JoinThreeParts(widthText, separator, TrimText(value.ToString()));

            SetRadioChecked(disabledFlagSource, false);
            SetRadioChecked(collapseControl, true);
            SetRadioChecked(checkControl, false);
            SetControlEnabled(progressBar, false);

            // selectedIndex stays 0 unless a listed node carries the selected object, so without
            // such a node the first listed entry is chosen; this mode adds no placeholder entry.
            int addedIndex = 0;
            int selectedIndex = 0;
            ClearComboItems(GetComboItems(createdLabel));

            // Only the direct children of the first root node are scanned, plus one level under
            // each folder below; deeper folders are not searched. The try/finally disposes the
            // enumerator the way foreach would.
            IEnumerator nodes = (IEnumerator)GetNodeEnumerator(GetChildren(GetNodeAt(GetTreeNodes(layerStore), 0)));
            try
            {
                while (AdvanceEnumerator(nodes))
                {
                    TreeNode node = (TreeNode)GetEnumeratorCurrent(nodes);
                    // GetXmlNodeKind receives node as FolderNode, so a node of another type is
                    // passed as null; the kind decides whether the node is listed directly or
                    // searched as a folder.
                    if (GetXmlNodeKind(node as FolderNode) == NodeKind.Item)
                    {
                        if (AreStringsEqual(FormatValue(GetValueAt(ReadBlockData(node as ProjectTreeNode), 0)), sizeText))
                        {
                            addedIndex = AddComboItem(GetComboItems(createdLabel), GetNodeText(node));
                            // Identity, not equality, of the node's block data with selected
                            // decides the selection; when several nodes qualify, the last one
                            // added wins.
                            if (AreDifferentObjects(selected, null) && IsSameObject(ReadBlockData(node as ProjectTreeNode), selected))
                            {
                                selectedIndex = addedIndex;
                            }
                        }
                    }
                    else if (GetXmlNodeKind(node as FolderNode) == NodeKind.Folder)
                    {
                        IEnumerator children = (IEnumerator)GetNodeEnumerator(GetChildren(node));
                        try
                        {
                            while (AdvanceEnumerator(children))
                            {
                                TreeNode child = (TreeNode)GetEnumeratorCurrent(children);
                                if (GetXmlNodeKind(child as FolderNode) == NodeKind.Item
                                    && AreStringsEqual(FormatValue(GetValueAt(ReadBlockData(child as ProjectTreeNode), 0)), sizeText))
                                {
                                    // Entries found inside a folder are labelled with the folder
                                    // text, a localized separator and the child text, so the combo
                                    // shows which folder each came from.
                                    addedIndex = AddComboItem(GetComboItems(createdLabel), JoinThreeParts(GetNodeText(node), Localization3.StringTable.GetFormatName(26946), GetNodeText(child)));
                                    if (AreDifferentObjects(selected, null) && IsSameObject(ReadBlockData(child as ProjectTreeNode), selected))
                                    {
                                        selectedIndex = addedIndex;
                                    }
                                }
                            }
                        }
                        finally
                        {
                            IDisposable disposable = children as IDisposable;
                            if (disposable != null)
                            {
                                ReleaseResource(disposable);
                            }
                        }
                    }
                }
            }
            finally
            {
                IDisposable disposable = nodes as IDisposable;
                if (disposable != null)
                {
                    ReleaseResource(disposable);
                }
            }

            // With no matching node the combo would be empty, so the list is rebuilt by
            // ApplyFilter with the parent of Map as the filter and useDefault true, which ignores
            // the stored name; nothing after this point runs.
            if (GetComboCount(GetComboItems(createdLabel)) == 0)
            {
                ApplyFilter((NodeCollection)GetParentNode(Map), true);
                return;
            }

            // When useDefault is false and savedNameBuffer is set, the entry whose text equals it
            // replaces the computed selection. The loop does not stop early, so the last equal
            // entry wins, and with no equal entry the earlier choice stands.
            if (AreStringsDifferent(savedNameBuffer, "") && !useDefault)
            {
                for (int index = 0; index < GetComboCount(GetComboItems(createdLabel)); index++)
                {
                    if (AreStringsEqual(GetComboItemAt(GetComboItems(createdLabel), index).ToString(), savedNameBuffer))
                    {
                        selectedIndex = index;
                    }
                }
            }

            SetSelectedIndex(createdLabel, selectedIndex);
        }

        /// <summary>
        /// Lists every top-level folder after a leading localized entry at index 0, which stays
        /// selected when filter is null or no folder's record name equals the filter's.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void ApplyFilter(NodeCollection filter = null, bool useDefault = true)
        {
            SetRadioChecked(disabledFlagSource, true);
            SetRadioChecked(collapseControl, false);
            SetRadioChecked(checkControl, false);
            SetControlEnabled(progressBar, false);

            ClearComboItems(GetComboItems(createdLabel));
            int addedIndex = AddComboItem(GetComboItems(createdLabel), Localization3.StringTable.GetFormatName(26954));
            int selectedIndex = 0;

            IEnumerator nodes = (IEnumerator)GetNodeEnumerator(GetChildren(GetNodeAt(GetTreeNodes(layerStore), 0)));
            try
            {
                while (AdvanceEnumerator(nodes))
                {
                    TreeNode node = (TreeNode)GetEnumeratorCurrent(nodes);
                    if (GetXmlNodeKind(node as FolderNode) == NodeKind.Folder)
                    {
                        addedIndex = AddComboItem(GetComboItems(createdLabel), JoinTwoParts(Localization3.StringTable.GetFormatName(26986), GetNodeText(node)));
                        // Folders are matched by comparing the record name from the folder's text
                        // token with that of filter, so a different collection object with the
                        // same name still selects the folder; the last matching folder wins.
                        if (filter != null
                            && AreStringsEqual(GetRecordName(ReadTextToken(node as ContextTreeNode)), GetRecordName(filter)))
                        {
                            selectedIndex = addedIndex;
                        }
                    }
                }
            }
            finally
            {
                IDisposable disposable = nodes as IDisposable;
                if (disposable != null)
                {
                    ReleaseResource(disposable);
                }
            }

            // Unlike RefreshNodes, this comparison trims both the entry text and nameText, so
            // surrounding whitespace does not stop the stored name from being reselected.
            if (AreStringsDifferent(nameText, "") && !useDefault)
            {
                for (int index = 0; index < GetComboCount(GetComboItems(createdLabel)); index++)
                {
                    if (AreStringsEqual(TrimText(GetComboItemAt(GetComboItems(createdLabel), index).ToString()), TrimText(nameText)))
                    {
                        selectedIndex = index;
                    }
                }
            }

            SetSelectedIndex(createdLabel, selectedIndex);
        }

        /// <summary>
        /// Same listing as ApplyFilter, with its own localized leading entry and prefix, but it
        /// checks checkControl and enables progressBar.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void RefreshNodes(NodeCollection filter = null, bool useDefault = true)
        {
            SetRadioChecked(disabledFlagSource, false);
            SetRadioChecked(collapseControl, false);
            SetRadioChecked(checkControl, true);
            SetControlEnabled(progressBar, true);

            ClearComboItems(GetComboItems(createdLabel));
            int addedIndex = AddComboItem(GetComboItems(createdLabel), Localization3.StringTable.GetFormatName(26996));
            int selectedIndex = 0;

            IEnumerator nodes = (IEnumerator)GetNodeEnumerator(GetChildren(GetNodeAt(GetTreeNodes(layerStore), 0)));
            try
            {
                while (AdvanceEnumerator(nodes))
                {
                    TreeNode node = (TreeNode)GetEnumeratorCurrent(nodes);
                    if (GetXmlNodeKind(node as FolderNode) == NodeKind.Folder)
                    {
                        addedIndex = AddComboItem(GetComboItems(createdLabel), JoinTwoParts(Localization3.StringTable.GetFormatName(27028), GetNodeText(node)));
                        if (filter != null
                            && AreStringsEqual(GetRecordName(ReadTextToken(node as ContextTreeNode)), GetRecordName(filter)))
                        {
                            selectedIndex = addedIndex;
                        }
                    }
                }
            }
            finally
            {
                IDisposable disposable = nodes as IDisposable;
                if (disposable != null)
                {
                    ReleaseResource(disposable);
                }
            }

            // nameText is compared without trimming here, so an entry replaces the selection only
            // on an exact text match.
            if (AreStringsDifferent(nameText, "") && !useDefault)
            {
                for (int index = 0; index < GetComboCount(GetComboItems(createdLabel)); index++)
                {
                    if (AreStringsEqual(GetComboItemAt(GetComboItems(createdLabel), index).ToString(), nameText))
                    {
                        selectedIndex = index;
                    }
                }
            }

            SetSelectedIndex(createdLabel, selectedIndex);
            // progressBar's selected index is reset to 0 after the combo selection is set.
            SetSelectedIndex(progressBar, 0);
        }
    }
}
