/*
 * Runs a modal dialog for editing one page-navigator entry. ShowPageDialog disposes any earlier
 * dialog and builds a new form. It puts a PageNavigator made from the given page into Map, fills
 * the status combo from the name-mapper assist, adds the tree root and stores the layers. It then
 * shows the form and returns Map with the dialog result. RefreshPageView pushes Map's values into
 * the controls, and UpdateControlStates turns the child nodes' data type into a radio choice plus
 * a sign checkbox.
 */
namespace App.MapSettings
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        private object savedNameBuffer;
        private object nameText;
        private object layerStore;
        /// <summary>
        /// Static, so it is shared by every ShowPageDialog call; each call closes and disposes the
        /// previous form held here before storing the new one.
        /// </summary>
        private static object currentInstance;
        private object serviceHost;
        private object pageKey;
        private object headerLabel;
        private object pageTitle;
        private object statusLabel;
        private object ownerLabel;
        private object pathLabel;
        private object modifiedLabel;
        private object createdLabel;
        private object authorLabel;
        private object versionLabel;
        private object commentText;
        private object tagsText;
        private object linkText;
        private object keywordText;
        private object summaryText;
        private object separatorText;
        private object wordCountText;
        private object ratioText;
        private object unitText;
        private object hashText;
        private object encodingText;
        private object mimeTypeText;
        private object cacheSizeText;
        private object enabledFlagSource;
        private object longTypeOption;
        private object pendingFlagSource;
        private object deleteEnabled;
        private object renameEnabled;
        private object exportEnabled;
        private object importEnabled;
        private object collapseControl;
        private object disabledFlagSource;
        private object lockEnabled;
        private object borderColor;
        private object backColor;
        private object foreColor;
        private object pageBorderColor;
        private object selectionColor;
        private object highlightColor;
        private object fontText;
        private object summaryLabelSource;
        private object iconPath;
        private object checkControl;
        private object templateName;
        private object progressBar;
        private object statusLabelTarget;
        /// <summary>
        /// Backs Map; ShowPageDialog sets it through SetMap and reads it back after the dialog
        /// closes.
        /// </summary>
        private App.Graphing.Data.PageNavigator mapValue;
        private System.Windows.Forms.TreeNode selectedNode;

        public MainForm()
        {
            RunBootstrap();
            savedNameBuffer = "";
            nameText = "";
            pageKey = null;
            PrepareForm(this);
            // The range limits below come after InitializeComponent so they apply to the controls
            // it sets up.
            InitializeComponent();
            // Allows 0 to 16777215 (0xFFFFFF, the largest 24-bit value); RefreshPageView loads
            // this control from the node address.
            SetRangeMinimum(borderColor, 0);
            SetRangeMaximum(borderColor, 16777215);
            // Both size controls are limited to 1 through 99; RefreshPageView loads them from the
            // record sizes of the next entry and the stored value.
            SetRangeMinimum(selectionColor, 1);
            SetRangeMaximum(selectionColor, 99);
            SetRangeMinimum(pageBorderColor, 1);
            SetRangeMaximum(pageBorderColor, 99);
        }

        public App.Graphing.Data.PageNavigator Map { get => mapValue; private set => mapValue = value; }

        public System.Windows.Forms.TreeNode GetSelectedNode() => selectedNode;

        private void SetSelectedNode(System.Windows.Forms.TreeNode node) => selectedNode = node;

        private void OnFormLoad(object sender, System.EventArgs e) {

        }

        /// <summary>
        /// Returns the dialog result and passes the form's final Map out through map. The caller's
        /// page object is not placed in Map itself; a new PageNavigator built from it is.
        /// </summary>
        public static System.Windows.Forms.DialogResult ShowPageDialog(object assist, object page, object root, object layers, out App.Graphing.Data.PageNavigator map)
        {
            // When a previous dialog exists, a visible one is closed first and then disposed,
            // whether or not it was showing.
            if (currentInstance != null)
            {
                if (IsControlVisible(currentInstance))
                {
                    CloseForm(currentInstance);
                }
                DisposeComponent(currentInstance);
            }
            currentInstance = new MainForm();
            // The cast throws InvalidCastException if page is not a PageNavigator.
            SetMap(currentInstance, new App.Graphing.Data.PageNavigator((App.Graphing.Data.PageNavigator)page));
            ((MainForm)currentInstance).serviceHost = assist;
            // The combo is cleared before adding, so repeated calls do not pile up entries; assist
            // must be an AssistManager or the cast in the next line throws.
            ClearComboItems(GetComboItems(((MainForm)currentInstance).statusLabelTarget));
            AddComboRange(GetComboItems(((MainForm)currentInstance).statusLabelTarget), System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Cast<object>((System.Collections.IEnumerable)ReadCurrentRecord(ReadCurrentLabel(((AssistHost.AssistManager)assist).GetAssist<App.Renaming.NameMapper>())))));
            AddRootNode(currentInstance, root);
            ((MainForm)currentInstance).layerStore = layers;
            RefreshTree(currentInstance);
            // Blocks until the dialog closes, so map below holds whatever the form left in Map.
            System.Windows.Forms.DialogResult result = ShowAsDialog(currentInstance);
            map = (App.Graphing.Data.PageNavigator)GetMap(currentInstance);
            return result;
        }

        private void RefreshPageView()
        {
            // With no Map set, none of the controls are touched.
            if (!(Map == null))
            {
                SetControlText(statusLabelTarget, GetNodeName(Map));
                SetControlText(pageTitle, GetNodeData(Map));
                SetNumericValue(borderColor, ToDecimal(GetNodeAddress(Map)));
                SetNumericValue(selectionColor, ToDecimal(GetRecordSize(ReadNextEntry(Map))));
                SetNumericValue(pageBorderColor, ToDecimal(GetRecordSize(ReadStoredValue(Map))));
                SetCheckBoxChecked(commentText, HasMoreEntries(Map));
                // A present next token drives the item list by matching; otherwise the list is
                // filtered from the parent node collection.
                if (!(GetNextToken(Map) == null))
                {
                    FillMatchingItems((DocumentModel.DocumentNode)GetNextToken(Map), true);
                }
                else
                {
                    ApplyFilter((Items.NodeCollection)GetParentNode(Map), true);
                }
                // Each label text comes from a format string looked up by number in the string
                // table and filled with a child-node or map value.
                SetControlText(hashText, FormatText(Localization3.StringTable.GetFormatName(26856), GetScaledValue(GetChildNodes(Map))));
                SetControlText(ratioText, FormatText(Localization3.StringTable.GetFormatName(26884), GetRatio(GetChildNodes(Map))));
                SetControlText(separatorText, GetByteValue(GetChildNodes(Map)).ToString());
                SetControlText(summaryLabelSource, FormatText(Localization3.StringTable.GetFormatName(26912), GetNodeOffset(Map)));
                SetControlText(fontText, FormatText(Localization3.StringTable.GetFormatName(26926), GetRate(Map)));
                // Sets the type radios and sign checkbox from the child nodes' data type; the two
                // checkboxes after it are set separately.
                UpdateControlStates(GetNodeType(GetChildNodes(Map)));
                SetCheckBoxChecked(cacheSizeText, IsSigned(GetChildNodes(Map)));
                SetCheckBoxChecked(mimeTypeText, IsReciprocal(GetChildNodes(Map)));
            }
        }

        /// <summary>
        /// Each listed kind checks exactly one of four radios: renameEnabled for Float,
        /// deleteEnabled for the byte kinds, pendingFlagSource for the word kinds and
        /// longTypeOption for the long kinds. Kinds not listed leave every control as it was.
        /// </summary>
        private void UpdateControlStates(CacheMode.DataTypeKind kind)
        {
            switch(kind)
            {
                // Float has no sign, so the sign checkbox is disabled and its checked state is
                // left alone.
                case CacheMode.DataTypeKind.Float: SetRadioChecked(renameEnabled, true); SetRadioChecked(deleteEnabled, false); SetRadioChecked(pendingFlagSource, false); SetRadioChecked(longTypeOption, false); SetControlEnabled(enabledFlagSource, false); break;
                case CacheMode.DataTypeKind.SignedByte: SetRadioChecked(renameEnabled, false); SetRadioChecked(deleteEnabled, true); SetRadioChecked(pendingFlagSource, false); SetRadioChecked(longTypeOption, false); SetControlEnabled(enabledFlagSource, true); SetCheckBoxChecked(enabledFlagSource, true); break;
                case CacheMode.DataTypeKind.UnsignedByte: SetRadioChecked(renameEnabled, false); SetRadioChecked(deleteEnabled, true); SetRadioChecked(pendingFlagSource, false); SetRadioChecked(longTypeOption, false); SetControlEnabled(enabledFlagSource, true); SetCheckBoxChecked(enabledFlagSource, false); break;
                case CacheMode.DataTypeKind.SignedWord: SetRadioChecked(renameEnabled, false); SetRadioChecked(deleteEnabled, false); SetRadioChecked(pendingFlagSource, true); SetRadioChecked(longTypeOption, false); SetControlEnabled(enabledFlagSource, true); SetCheckBoxChecked(enabledFlagSource, true); break;
                // Example: UnsignedWord checks pendingFlagSource, unchecks the other three radios,
                // enables the sign checkbox and clears it; SignedWord differs only in ticking it.
                case CacheMode.DataTypeKind.UnsignedWord: SetRadioChecked(renameEnabled, false); SetRadioChecked(deleteEnabled, false); SetRadioChecked(pendingFlagSource, true); SetRadioChecked(longTypeOption, false); SetControlEnabled(enabledFlagSource, true); SetCheckBoxChecked(enabledFlagSource, false); break;
                case CacheMode.DataTypeKind.SignedLong: SetRadioChecked(renameEnabled, false); SetRadioChecked(deleteEnabled, false); SetRadioChecked(pendingFlagSource, false); SetRadioChecked(longTypeOption, true); SetControlEnabled(enabledFlagSource, true); SetCheckBoxChecked(enabledFlagSource, true); break;
                case CacheMode.DataTypeKind.UnsignedLong: SetRadioChecked(renameEnabled, false); SetRadioChecked(deleteEnabled, false); SetRadioChecked(pendingFlagSource, false); SetRadioChecked(longTypeOption, true); SetControlEnabled(enabledFlagSource, true); SetCheckBoxChecked(enabledFlagSource, false); break;
            }
        }
        internal static void PrepareForm(object a) { }
    }
}
