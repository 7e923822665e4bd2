/*
 * Keeps a PageNavigator, a view over a region of a binary file with rows, columns, a value format,
 * lower and upper display values and a start address, in step with the controls that edit it.
 * Handlers copy changes from the scroll groups, page bindings and format toggle into Controlled
 * and then raise ObjectChanged. ApplyChange works the other way, loading a navigator into the
 * controls while notifications are held back. A background loop rebuilds the difference list every
 * five seconds, and the difference buttons and the find dialog move Address. AttachTo must run
 * before most members, since it creates Address and the page and format bindings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Drawing;
using App.Graphing.Addressing;
using App.Graphing.Data;
using App.Graphing.Formatting;
using App.Graphing.Matrices;
using App.Graphing.ProjectModels;
using App.Graphing.Projects;
using App.Login;
using App.Pages;
using App.Scrolling;
using App.Toggling;
using AsyncTimers;
using Attachments;
using Axes;
using CacheMode;
using CarReports;
using Controls.Checkable;
using Choices;
using ControlGroups;
using App.Kinds;
using Controllers;
using Controls2;
using Contexts2;
using DocumentModel;
using Documents;
using DocumentViewer;
using DumpDiffBytes;
using FileBuffers;
using GridBinding;
using Layout;
using Localization3;
using MemoryDifference;
using ObjectListForms;
using SollaBex.Core;
using ScrollSync;
using Selections;
using SettingsDialogs;
using TreeViewLeaves;
using TreeViewNodes2;
using Ui.Bindings;
using ValueControls;
using MapRecordAdapters;
using Controls.Numeric;
using Items3;
using SollaBex.Mod.Installer;
using ClickableControls;

namespace DumpDiffView
{
    public class DiffNodeController : Controllers.IController<PageNavigator>
    {
        /// <summary>
        /// Held as object and read through the Controlled cast; it stays null until AttachTo or
        /// ApplyChange assigns a navigator.
        /// </summary>
        private object controlled;
        /// <summary>
        /// A LoginForm used as the search dialog: its two buttons run the backward and forward
        /// searches, and its choice, kind and input text drive both.
        /// </summary>
        private readonly object findForm;
        /// <summary>
        /// Receives each rebuilt difference set and reports addresses the user picks, which
        /// OnAddressSelected moves to.
        /// </summary>
        private readonly object objectListForm;
        /// <summary>
        /// True only inside ApplyChange, so the control updates it makes neither raise
        /// ObjectChanged nor detach the view in OnAddressChanged.
        /// </summary>
        private bool suppressChanged;
        /// <summary>
        /// The delegate chain behind ObjectChanged, kept as object and cast back to EventHandler
        /// when combined or invoked.
        /// </summary>
        private object changed;

        /// <summary>
        /// Blocks re-entry into OnAddressChanged while SnapAddress writes a corrected value to
        /// Address.
        /// </summary>
        private bool isAdjusting; private bool IsAdjusting { get => isAdjusting; set => isAdjusting = value; }

        /// <summary>
        /// Holds the lower display value, which GetLowerBound hands out and AutoScale fills with
        /// the smallest value in view.
        /// </summary>
        private ScrollSyncGroup scaleScroll; public ScrollSyncGroup ScaleScroll { get => scaleScroll; private set => scaleScroll = value; }
        /// <summary>
        /// Holds the upper display value, which GetUpperBound hands out and AutoScale fills with
        /// the largest value in view.
        /// </summary>
        private ScrollSyncGroup offsetScroll; public ScrollSyncGroup OffsetScroll { get => offsetScroll; private set => offsetScroll = value; }
        private CheckGroup checks; public CheckGroup Checks { get => checks; private set => checks = value; }
        private DocumentPresenter parent; public DocumentPresenter Parent { get => parent; set => parent = value; }
        private BoundControl pageControl; public BoundControl PageControl { get => pageControl; private set => pageControl = value; }
        private BoundControl pendingPageControl; public BoundControl PendingPageControl { get => pendingPageControl; private set => pendingPageControl = value; }
        private ToggleBinding formatBinding; public ToggleBinding FormatBinding { get => formatBinding; private set => formatBinding = value; }

        /// <summary>
        /// Byte position of the first value shown; AttachTo creates it, so it is null until the
        /// first attach.
        /// </summary>
        private ScrollSyncGroup address; public ScrollSyncGroup Address { get => address; private set => address = value; }

        private ControlGroup autoScaleButton; public ControlGroup AutoScaleButton { get => autoScaleButton; private set => autoScaleButton = value; }
        private SettingsForm settings; public SettingsForm Settings { get => settings; private set => settings = value; }
        private ControlGroup settingsButton; public ControlGroup SettingsButton { get => settingsButton; private set => settingsButton = value; }
        private ControlGroup firstDiffButton; public ControlGroup FirstDiffButton { get => firstDiffButton; private set => firstDiffButton = value; }
        private ControlGroup previousDiffButton; public ControlGroup PreviousDiffButton { get => previousDiffButton; private set => previousDiffButton = value; }
        private ControlGroup nextDiffButton; public ControlGroup NextDiffButton { get => nextDiffButton; private set => nextDiffButton = value; }
        private ControlGroup lastDiffButton; public ControlGroup LastDiffButton { get => lastDiffButton; private set => lastDiffButton = value; }
        private ControlGroup findButton; public ControlGroup FindButton { get => findButton; private set => findButton = value; }
        /// <summary>
        /// The navigator last loaded by ApplyChange with select set; ClearSource and a manual
        /// address change set it back to null.
        /// </summary>
        private PageNavigator source; public PageNavigator Source { get => source; private set => source = value; }
        private ControlGroup saveButton; public ControlGroup SaveButton { get => saveButton; private set => saveButton = value; }
        private ControlGroup toolButton; public ControlGroup ToolButton { get => toolButton; private set => toolButton = value; }

        public void RefreshAll()
        {
            // The casts to long drop any fraction, so a stored scale of 12.7 shows as 12 on the
            // scroll group.
            ScaleScroll.Value = (long)Controlled.GetScale();
            OffsetScroll.Value = (long)Controlled.GetOffset();
            NotifyChanged();
        }

        /// <summary>
        /// Invokes handlers with null event data, and does nothing when none are attached or while
        /// ApplyChange is running.
        /// </summary>
        private void NotifyChanged()
        {
            if (changed == null || suppressChanged)
            {
                return;
            }

            ((EventHandler)changed).Invoke(this, null);
        }

        /// <summary>
        /// Writes the controller's current state back into Source and the bound tree node; Source
        /// must be non-null, which fails after ClearSource or a manual address change. The format
        /// is passed as a new adapter built from the binding's.
        /// </summary>
        public void BuildContextMenu()
        {
            Source.SetScale(ScaleScroll.Value);
            Source.SetOffset(OffsetScroll.Value);
            Source.SetFormatCode(new DataFormatAdapter((DataFormatAdapter)FormatBinding.Controlled));
            Source.Page.SetSize((int)((ValueControlGroup)PageControl.GetCounter()).Value);
            Source.PendingPage.SetSize((int)((ValueControlGroup)PendingPageControl.GetCounter()).Value);
            Source.Name = Controlled.Name;
            Source.SetTitle(Controlled.GetTitle());
            Source.System = Controlled.System;
            Source.IsEnabled = Controlled.IsEnabled;

            // With no bound tree node, only Source is updated.
            if (Node == null)
            {
                return;
            }

            // Leaf nodes keep their text; other nodes get the name followed by the page and
            // pending-page sizes, joined and formatted by string table entries.
            if (!(Node is MapLeafNode))
            {
                Node.Text = Controlled.Name
                    + StringTable.GetFormatName(23138)
                    + string.Format(StringTable.GetFormatName(23146), Controlled.Page.Size)
                    + StringTable.GetFormatName(23162)
                    + string.Format(StringTable.GetFormatName(23172), Controlled.PendingPage.Size)
                    + StringTable.GetFormatName(23188);
            }

            // The record behind the node gets the same name and title, so the tree and the
            // navigator agree.
            DataRecord map = (DataRecord)(Node as MapTreeNode2).Map;
            map.Name = Controlled.Name;
            map.SetTitle(Controlled.GetTitle());
        }

        /// <summary>
        /// Loads a navigator into Controlled and every control, selects the bound tree node and
        /// redraws the chart, then raises ObjectChanged once at the end.
        /// </summary>
        public void ApplyChange(PageNavigator change, bool select = true)
        {
            // While set, scroll, page and address updates below skip notification, and
            // OnAddressChanged keeps Name and Source instead of clearing them.
            suppressChanged = true;

            // Two navigators are built from change; the second becomes Controlled and takes its
            // enabled state, name, document, parent and system from the first.
            PageNavigator original = new PageNavigator(change);
            PageNavigator copy = new PageNavigator(change);
            copy.IsEnabled = original.IsEnabled;
            copy.Name = original.Name;
            copy.AssignDocument((DocumentNode)original.ResolveDocument());
            copy.Parent = original.Parent;
            copy.System = original.System;
            controlled = copy;

            // The format goes in first because the scale and offset ranges below are taken from
            // it.
            FormatBinding.ApplyModel((DataFormatAdapter)original.GetFormatCode());
            // Scale runs from Minimum to Maximum − 1 and offset from Minimum + 1 to Maximum, so
            // the lower value can stay under the upper; for a format from 0 to 255 scale spans
            // 0–254 and offset 1–255.
            ScaleScroll.SetMinimum((long)((DataFormatAdapter)original.GetFormatCode()).Minimum);
            ScaleScroll.SetMaximum((long)((DataFormatAdapter)original.GetFormatCode()).Maximum - 1L);
            ScaleScroll.Value = (long)original.GetScale();
            OffsetScroll.SetMinimum((long)((DataFormatAdapter)original.GetFormatCode()).Minimum + 1L);
            OffsetScroll.SetMaximum((long)((DataFormatAdapter)original.GetFormatCode()).Maximum);
            OffsetScroll.Value = (long)original.GetOffset();
            Controlled.Name = original.Name;
            PageControl.AssignControlled(original.Page);
            PendingPageControl.AssignControlled(original.PendingPage);
            // The address maximum depends on both page sizes and the format's byte width, so it is
            // recomputed after all three are set and before Address takes its new value.
            RecalculateSize();
            Address.Value = original.Address;

            // With select false, Source keeps whatever navigator it held before.
            if (select)
            {
                Source = change;
            }

            ((TreeView)((PageEditor)((MapDocumentNode)Parent.Model).Maps).GetTreeView()).SelectedNode = Node;
            ((ChartBridge)Parent.Document).Redraw();

            // Cleared before the final notify so that one call reaches the handlers.
            suppressChanged = false;
            NotifyChanged();
        }

        /// <summary>
        /// Returns an empty slot when there is no document or only one entry; otherwise the last
        /// index, the document and the current address, e.g. five entries at address 512 give (4,
        /// document, 512).
        /// </summary>
        public LayoutSlot ComputeSpan()
        {
            DocumentNode document = (DocumentNode)Controlled.ResolveDocument();
            if (document == null || document.GetCount() <= 1)
            {
                return new LayoutSlot();
            }

            return new LayoutSlot(document.GetCount() - 1, document, (int)Address.Value);
        }

        /// <summary>
        /// Jumps to a data record, starting the view ten values before it: a record at 4096 in a
        /// two-byte format gives address 4096 − 20 = 4076.
        /// </summary>
        public void SetAddressValue(DataRecord record)
        {
            PageNavigator navigator = new PageNavigator(Controlled);
            navigator.Address = record.Address - ((DataFormatAdapter)FormatBinding.Controlled).NumBytes * 10;

            DataFormatAdapter format = new DataFormatAdapter((DataFormatAdapter)record.GetFormatCode());
            format.Factor = 1d;
            format.Offset = 0d;
            navigator.SetFormatCode(format);

            // Lower and upper display values open to the record format's full range, then
            // ApplyChange loads the navigator and makes it Source.
            navigator.SetScale(((DataFormatAdapter)record.GetFormatCode()).Minimum);
            navigator.SetOffset(((DataFormatAdapter)record.GetFormatCode()).Maximum);
            ApplyChange(navigator, true);
        }

        /// <summary>
        /// Called with ResetAttached from OnAddressChanged when the user moves the address by hand.
        /// </summary>
        public void ClearSource()
        {
            Source = null;
        }

        public void ResetAttached()
        {
            Controlled.Name = null;
        }

        /// <summary>
        /// Creates the scroll groups and button groups and wires their handlers; Address, the page
        /// controls and the format binding are left to AttachTo.
        /// </summary>
        public DiffNodeController(ObjectListForm list)
        {
            ScaleScroll = new ScrollSyncGroup();
            ScaleScroll.Action += OnScaleScrolled;
            OffsetScroll = new ScrollSyncGroup();
            OffsetScroll.Action += OnOffsetScrolled;

            AutoScaleButton = new ControlGroup();
            AutoScaleButton.Action += AutoScale;
            Checks = new CheckGroup();
            Checks.Action += OnCheckChanged;
            SettingsButton = new ControlGroup();
            SettingsButton.Action += ShowSettings;
            FirstDiffButton = new ControlGroup();
            FirstDiffButton.Action += GoToFirstDifference;
            LastDiffButton = new ControlGroup();
            LastDiffButton.Action += GoToLastDifference;
            NextDiffButton = new ControlGroup();
            NextDiffButton.Action += GoToNextDifference;
            PreviousDiffButton = new ControlGroup();
            PreviousDiffButton.Action += GoToPreviousDifference;
            FindButton = new ControlGroup();
            FindButton.Action += ShowFindForm;

            // The search dialog's two buttons are bound to the backward and forward searches.
            findForm = new LoginForm();
            ((LoginForm)findForm).ConfirmButton.Click += new EventHandler(FindPrevious);
            ((LoginForm)findForm).CancelButton.Click += new EventHandler(FindNext);

            // Picking an address in the list moves Address to it, so AttachTo must have run first.
            objectListForm = list;
            ((ObjectListForm)objectListForm).AddressSelected += new Action<int>(OnAddressSelected);

            SaveButton = new ControlGroup();
            SaveButton.Action += SaveSelection;
            ToolButton = new ControlGroup();

            // Started without awaiting; the loop keeps running alongside the controller.
            WatchDifferences();
        }

        /// <summary>
        /// Every five seconds, rebuilds the difference set between the diff data and the document's
        /// entities and hands it to the list form. Missing parent, model, actions or file only skip
        /// that round.
        /// </summary>
        private async void WatchDifferences()
        {
            while (true)
            {
                await TaskDelay.Delay(5000);

                if (Parent == null || Parent.Model == null ||
                    ((DocumentModel2)((MapDocumentNode)Parent.Model).Controlled).GetActions() == null)
                {
                    continue;
                }

                BufferedFile file = (BufferedFile)((ObjectLink)((DocumentModel2)((MapDocumentNode)Parent.Model).Controlled).GetActions()).GetTarget();
                if (file == null)
                {
                    continue;
                }

                // A file whose data is not a DiffRom ends the loop for good, unlike the other
                // checks, which retry.
                DiffRom rom = file.GetData() as DiffRom;
                if (rom == null)
                {
                    return;
                }

                DifferenceBuilder builder = new DifferenceBuilder(rom, (EntityCollection)((DocumentModel2)((MapDocumentNode)Parent.Model).Controlled).Document);
                // Awaited so the next delay starts only after this build has finished.
                await builder.BuildAsync();
                ((ObjectListForm)objectListForm).SetData(builder.Difference);
            }
        }

        private void OnAddressSelected(int value)
        {
            Address.Value = value;
        }

        /// <summary>
        /// Writes the bytes currently in view from the left attachment's file to a file the user
        /// picks.
        /// </summary>
        private void SaveSelection(IClickable sender)
        {
            BufferedFile file = null;
            AttachableBehavior storage = (AttachableBehavior)((MapDocumentNode)Parent.Model).Storage;
            if (((CarReportController)storage.GetLeftAttachment()).Controlled == null)
            {
                return;
            }

            file = (BufferedFile)((CarReportController)storage.GetLeftAttachment()).Controlled;

            SaveFileDialog dialog = new SaveFileDialog();
            dialog.ShowDialog();
            // A cancelled dialog leaves FileName empty, which ends the save.
            if (dialog.FileName.Length <= 0)
            {
                return;
            }

            // Bytes in view are rows × columns × value width, e.g. 16 × 8 × 2 = 256 bytes from
            // Controlled.Address onward.
            int length = Controlled.Page.Size * Controlled.PendingPage.Size * ((DataFormatAdapter)Controlled.GetFormatCode()).NumBytes;
            byte[] data = new byte[length];
            for (int index = 0; index < length; index++)
            {
                data[index] = file[Controlled.Address + index];
            }

            File.WriteAllBytes(dialog.FileName, data);
        }

        private void ShowFindForm(IClickable sender)
        {
            ((Control)findForm).Show();
        }

        /// <summary>
        /// Searches forward for a value, or a run of values, in the format shown. The right
        /// attachment's file is searched when present, else the left; a missing left attachment
        /// ends the search.
        /// </summary>
        private void FindNext(object sender, EventArgs e)
        {
            BufferedFile file;
            int start;
            double[] pattern;
            string text;
            string[] parts;
            double value;
            bool matched;

            AttachableBehavior storage = (AttachableBehavior)((MapDocumentNode)Parent.Model).Storage;
            if (((CarReportController)storage.GetLeftAttachment()).Controlled == null)
            {
                return;
            }

            file = (BufferedFile)((CarReportController)storage.GetLeftAttachment()).Controlled;
            if (((CarReportController)storage.GetRightAttachment()).Controlled != null)
            {
                file = (BufferedFile)((CarReportController)storage.GetRightAttachment()).Controlled;
            }

            // From-cursor searches start at the current address; otherwise at zero.
            start = 0;
            if (((LoginForm)findForm).GetSelectedChoice() == ChoiceResult.FromCursor)
            {
                start = (int)Address.Value;
            }

            pattern = null;
            SelectionResult kind = ((LoginForm)findForm).GetSelectedKind();
            try
            {
                switch (kind)
                {
                    case SelectionResult.Decimal:
                    case SelectionResult.Hexadecimal:
                        text = ((string)((LoginForm)findForm).GetInputText()).Trim();
                        if (text.IndexOf(' ') <= 0)
                        {
                            pattern = new double[1];
                            if (kind == SelectionResult.Hexadecimal)
                            {
                                pattern[0] = Convert.ToInt32(text, 16);
                            }
                            else
                            {
                                pattern[0] = Convert.ToDouble(text);
                            }
                        }
                        else
                        {
                            parts = text.Split(new char[] { ' ' });
                            pattern = new double[parts.Length];
                            for (int index = 0; index < parts.Length; index++)
                            {
                                if (kind == SelectionResult.Hexadecimal)
                                {
                                    pattern[index] = Convert.ToInt32(parts[index], 16);
                                }
                                else
                                {
                                    pattern[index] = Convert.ToDouble(parts[index]);
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is ArgumentException)
            {
                return;
            }

            // A kind other than decimal or hexadecimal leaves pattern null and stops here.
            if (pattern == null || pattern.Length == 0)
            {
                return;
            }

            // Steps one value width at a time and compares values as doubles, so a hit must be
            // exactly equal.
            for (int position = start; position < file.GetSize(); position += ((DataFormatAdapter)FormatBinding.Controlled).NumBytes)
            {
                value = file.ReadValue(position, (DataFormatAdapter)FormatBinding.Controlled);
                // Positions at or before start are skipped, so a hit must lie strictly after it
                // and a repeated search moves past the current hit.
                if (value != pattern[0] || position <= start)
                {
                    continue;
                }

                matched = true;
                // Later pattern entries are read at consecutive value widths: with a two-byte
                // format and a hit at 100, entry 1 is read at 102 and entry 2 at 104.
                for (int index = 1; index < pattern.Length; index++)
                {
                    value = file.ReadValue(position + index * ((DataFormatAdapter)FormatBinding.Controlled).NumBytes, (DataFormatAdapter)FormatBinding.Controlled);
                    if (value != pattern[index])
                    {
                        matched = false;
                        break;
                    }
                }

                if (matched)
                {
                    Address.Value = position;
                    return;
                }
            }
        }

        /// <summary>
        /// Searches backward with the same file choice, parsing and matching as FindNext, and moves
        /// Address to the nearest hit before start.
        /// </summary>
        private void FindPrevious(object sender, EventArgs e)
        {
            BufferedFile file;
            int start;
            double[] pattern;
            string text;
            string[] parts;
            double value;
            bool matched;

            AttachableBehavior storage = (AttachableBehavior)((MapDocumentNode)Parent.Model).Storage;
            if (((CarReportController)storage.GetLeftAttachment()).Controlled == null)
            {
                return;
            }

            file = (BufferedFile)((CarReportController)storage.GetLeftAttachment()).Controlled;
            if (((CarReportController)storage.GetRightAttachment()).Controlled != null)
            {
                file = (BufferedFile)((CarReportController)storage.GetRightAttachment()).Controlled;
            }

            start = 0;
            if (((LoginForm)findForm).GetSelectedChoice() == ChoiceResult.FromCursor)
            {
                start = (int)Address.Value;
            }

            pattern = null;
            SelectionResult kind = ((LoginForm)findForm).GetSelectedKind();
            try
            {
                switch (kind)
                {
                    case SelectionResult.Decimal:
                    case SelectionResult.Hexadecimal:
                        text = ((string)((LoginForm)findForm).GetInputText()).Trim();
                        if (text.IndexOf(' ') <= 0)
                        {
                            pattern = new double[1];
                            if (kind == SelectionResult.Hexadecimal)
                            {
                                pattern[0] = Convert.ToInt32(text, 16);
                            }
                            else
                            {
                                pattern[0] = Convert.ToDouble(text);
                            }
                        }
                        else
                        {
                            parts = text.Split(new char[] { ' ' });
                            pattern = new double[parts.Length];
                            for (int index = 0; index < parts.Length; index++)
                            {
                                if (kind == SelectionResult.Hexadecimal)
                                {
                                    pattern[index] = Convert.ToInt32(parts[index], 16);
                                }
                                else
                                {
                                    pattern[index] = Convert.ToDouble(parts[index]);
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is ArgumentException)
            {
                return;
            }

            if (pattern == null || pattern.Length == 0)
            {
                return;
            }

            // Walks down one value width at a time and stops before zero, so only positions above
            // zero are tried; the run itself is still matched forward from each position.
            for (int position = start; position > 0; position -= ((DataFormatAdapter)FormatBinding.Controlled).NumBytes)
            {
                value = file.ReadValue(position, (DataFormatAdapter)FormatBinding.Controlled);
                // Positions at or beyond start are skipped, so a hit lies strictly before it.
                if (value != pattern[0] || position >= start)
                {
                    continue;
                }

                matched = true;
                for (int index = 1; index < pattern.Length; index++)
                {
                    value = file.ReadValue(position + index * ((DataFormatAdapter)FormatBinding.Controlled).NumBytes, (DataFormatAdapter)FormatBinding.Controlled);
                    if (value != pattern[index])
                    {
                        matched = false;
                        break;
                    }
                }

                if (matched)
                {
                    Address.Value = position;
                    return;
                }
            }
        }

        /// <summary>
        /// Moves to the nearest difference chunk that starts below the current address; the chunk
        /// map's keys are start addresses.
        /// </summary>
        private void GoToPreviousDifference(IClickable sender)
        {
            object actions = ((DocumentModel2)((MapDocumentNode)Parent.Model).Controlled).GetActions();
            if (actions == null)
            {
                return;
            }

            BufferedFile file = (BufferedFile)((ObjectLink)actions).GetTarget();
            if (file == null)
            {
                return;
            }

            DiffRom rom = file.GetData() as DiffRom;
            if (rom == null)
            {
                return;
            }

            DumpDiffData diff = rom.Data as DumpDiffData;
            Dictionary<int, DifferenceChunk> chunks = diff.ExportDiff();
            // Checked first so that First below has a match and does not throw.
            if (!chunks.OrderByDescending(chunk => chunk.Key).Any(chunk => chunk.Key < Address.Value))
            {
                return;
            }

            // With chunks at 256, 1024 and 2304 and the address at 1024, this picks 256; the chunk
            // under the cursor is excluded.
            int target = chunks.Keys.OrderByDescending(key => key).First(key => key < Address.Value);
            Address.Value = target;
        }

        /// <summary>
        /// Moves to the nearest chunk starting above the current address; from 1024 among 256, 1024
        /// and 2304 this gives 2304.
        /// </summary>
        private void GoToNextDifference(IClickable sender)
        {
            object actions = ((DocumentModel2)((MapDocumentNode)Parent.Model).Controlled).GetActions();
            if (actions == null)
            {
                return;
            }

            BufferedFile file = (BufferedFile)((ObjectLink)actions).GetTarget();
            if (file == null)
            {
                return;
            }

            DiffRom rom = file.GetData() as DiffRom;
            if (rom == null)
            {
                return;
            }

            DumpDiffData diff = rom.Data as DumpDiffData;
            Dictionary<int, DifferenceChunk> chunks = diff.ExportDiff();
            if (!chunks.OrderBy(chunk => chunk.Key).Any(chunk => chunk.Key > Address.Value))
            {
                return;
            }

            int target = chunks.Keys.OrderBy(key => key).First(key => key > Address.Value);
            Address.Value = target;
        }

        /// <summary>
        /// Jumps to the highest chunk start, doing nothing when the map is empty.
        /// </summary>
        private void GoToLastDifference(IClickable sender)
        {
            object actions = ((DocumentModel2)((MapDocumentNode)Parent.Model).Controlled).GetActions();
            if (actions == null)
            {
                return;
            }

            BufferedFile file = (BufferedFile)((ObjectLink)actions).GetTarget();
            if (file == null)
            {
                return;
            }

            DiffRom rom = file.GetData() as DiffRom;
            if (rom == null)
            {
                return;
            }

            DumpDiffData diff = rom.Data as DumpDiffData;
            Dictionary<int, DifferenceChunk> chunks = diff.ExportDiff();
            if (!chunks.OrderBy(chunk => chunk.Key).Any())
            {
                return;
            }

            int target = chunks.Keys.OrderBy(key => key).Last();
            Address.Value = target;
        }

        /// <summary>
        /// Jumps to the lowest chunk start, doing nothing when the map is empty.
        /// </summary>
        private void GoToFirstDifference(IClickable sender)
        {
            object actions = ((DocumentModel2)((MapDocumentNode)Parent.Model).Controlled).GetActions();
            if (actions == null)
            {
                return;
            }

            BufferedFile file = (BufferedFile)((ObjectLink)actions).GetTarget();
            if (file == null)
            {
                return;
            }

            DiffRom rom = file.GetData() as DiffRom;
            if (rom == null)
            {
                return;
            }

            DumpDiffData diff = rom.Data as DumpDiffData;
            Dictionary<int, DifferenceChunk> chunks = diff.ExportDiff();
            if (!chunks.OrderBy(chunk => chunk.Key).Any())
            {
                return;
            }

            int target = chunks.Keys.OrderBy(key => key).First();
            Address.Value = target;
        }

        /// <summary>
        /// Shows the settings form, built on first use; if Show finds it disposed, a fresh one is
        /// built and shown.
        /// </summary>
        private void ShowSettings(IClickable sender)
        {
            try
            {
                if (Settings == null)
                {
                    Settings = new SettingsForm(Parent);
                }

                Settings.Show();
            }
            catch (ObjectDisposedException)
            {
                Settings = new SettingsForm(Parent);
                Settings.Show();
            }
        }

        private void OnCheckChanged(ICheckable sender)
        {
        }

        /// <summary>
        /// Fits the lower and upper display values to the data in view, reading the link's target
        /// file, or its source when there is no target.
        /// </summary>
        private void AutoScale(IClickable sender)
        {
            BufferedFile file = null;
            ObjectLink link = (ObjectLink)((AttachableBehavior)((MapDocumentNode)Parent.Model).Storage).Controlled;
            if (link.GetTarget() == null)
            {
                if (link.GetSource() == null)
                {
                    return;
                }

                file = (BufferedFile)link.GetSource();
            }
            else
            {
                file = (BufferedFile)link.GetTarget();
            }

            MatrixWrapper view = (MatrixWrapper)file.CreateView((int)Address.Value, Controlled.PendingPage.Size, Controlled.Page.Size, (DataFormatAdapter)FormatBinding.Controlled);
            double minimum;
            double maximum;
            // The scroll groups get the bounds cut to long while Controlled keeps the exact
            // doubles, so a minimum of −3.5 shows as −3 but is stored as −3.5.
            view.GetBounds(out minimum, out maximum);

            ScaleScroll.Value = (long)minimum;
            Controlled.SetScale(minimum);
            OffsetScroll.Value = (long)maximum;
            Controlled.SetOffset(maximum);
            NotifyChanged();
        }

        /// <summary>
        /// Runs when the address scroll group moves: snaps the value, stores it in Controlled, and,
        /// outside ApplyChange, detaches the view before notifying.
        /// </summary>
        private void OnAddressChanged(IScrollBar scrollBar)
        {
            if (IsAdjusting)
            {
                return;
            }

            // SnapAddress writes to Address; if that raises this handler again, the flag makes the
            // nested call return at once.
            IsAdjusting = true;
            SnapAddress(scrollBar);
            IsAdjusting = false;

            // Read after snapping, so Controlled gets the scroll bar's current value.
            Controlled.Address = (int)((IRangeValue)scrollBar).CurrentValue;
            // When the pending-page control is disabled, its range adapter follows the new
            // address.
            if (!PendingPageControl.Enabled)
            {
                (PendingPageControl.Controlled as RangeAdapter).SetAddress(Controlled.Address);
            }

            // A manual address change detaches the view from the named entry and from Source; the
            // address ApplyChange sets (suppressChanged) is not one.
            if (!suppressChanged)
            {
                ResetAttached();
                ClearSource();
            }
            NotifyChanged();
        }

        /// <summary>
        /// When the check is on and the format is not raw, rounds the address up to a multiple of
        /// the value width and clamps it to the scroll range; 13 with four-byte values becomes 16.
        /// </summary>
        private void SnapAddress(IScrollBar scrollBar)
        {
            if (!Checks.IsChecked() || ((DataFormatAdapter)FormatBinding.Controlled).Type == DataTypeKind.Raw)
            {
                return;
            }

            int value = (int)((IRangeValue)scrollBar).CurrentValue;
            int numBytes = ((DataFormatAdapter)FormatBinding.Controlled).NumBytes;
            if (value % numBytes != 0)
            {
                value += numBytes - value % numBytes;
            }

            if (value > scrollBar.Maximum)
            {
                value = (int)scrollBar.Maximum;
            }

            if (value < scrollBar.Minimum)
            {
                value = (int)scrollBar.Minimum;
            }

            Address.Value = value;
        }

        /// <summary>
        /// The offset scroll group's value becomes Controlled's upper display value.
        /// </summary>
        private void OnOffsetScrolled(IScrollBar scrollBar)
        {
            Controlled.SetOffset(((IRangeValue)scrollBar).CurrentValue);
            NotifyChanged();
        }

        /// <summary>
        /// The scale scroll group's value becomes Controlled's lower display value.
        /// </summary>
        private void OnScaleScrolled(IScrollBar scrollBar)
        {
            Controlled.SetScale(((IRangeValue)scrollBar).CurrentValue);
            NotifyChanged();
        }

        public bool Enabled { get => enabled; set => enabled = value; }

        private bool enabled;

        /// <summary>
        /// Binds a navigator: the page, pending-page and format bindings are created and subscribed
        /// on the first call only, then attached to this navigator each time. A new settings form
        /// is built on every call.
        /// </summary>
        public void AttachTo(PageNavigator navigator)
        {
            controlled = navigator;
            Settings = new SettingsForm(Parent);

            if (PageControl == null)
            {
                BoundControl control = new BoundControl(ControlKind.Primary);
                control.Parent = this;
                PageControl = control;
                PageControl.ObjectChanged += new EventHandler(OnPageChanged);
                PageControl.EnabledChanged += new EventHandler(OnPageDetailsRequested);
            }

            PageControl.AttachTo(Controlled.Page);

            if (PendingPageControl == null)
            {
                BoundControl control = new BoundControl(ControlKind.Secondary);
                control.Parent = this;
                PendingPageControl = control;
                PendingPageControl.ObjectChanged += new EventHandler(OnPendingPageChanged);
                PendingPageControl.EnabledChanged += new EventHandler(OnPendingPageDetailsRequested);
            }

            PendingPageControl.AttachTo(Controlled.PendingPage);

            if (FormatBinding == null)
            {
                FormatBinding = new ToggleBinding();
                FormatBinding.ObjectChanged += new EventHandler(OnFormatChanged);
            }

            FormatBinding.AttachTo((DataFormatAdapter)Controlled.GetFormatCode());

            // Address is created and seeded on the first attach only; later attaches keep its
            // current value rather than the new navigator's address.
            if (Address == null)
            {
                Address = new ScrollSyncGroup();
                Address.Action += OnAddressChanged;
                Address.Value = navigator.Address;
            }

            // Runs after the bindings are attached because it reads their sizes and format.
            RecalculateSize();
            Address.SetMinimum(0L);
        }

        /// <summary>
        /// Sets the highest start address so the whole view fits in the source file: 4096 bytes
        /// with 16 rows, 8 columns and two-byte values give 4096 − 256 − 1 = 3839. If any link in
        /// the chain is missing, the maximum is left as it was.
        /// </summary>
        public void RecalculateSize()
        {
            try
            {
                int span = ((Axis)PageControl.Controlled).Size * ((Axis)PendingPageControl.Controlled).Size * ((DataFormatAdapter)FormatBinding.Controlled).NumBytes;

                int size = ((BufferedFile)((ObjectLink)((DocumentModel2)((ProjectPresenter)Parent.Controlled).Project).GetActions()).GetSource()).GetSize();

                Address.SetMaximum(size - span - 1);
            }
            catch (NullReferenceException) { }
        }

        /// <summary>
        /// Resets both display values to the format's full range, using the same min/max − 1 and
        /// min + 1/max scheme as ApplyChange.
        /// </summary>
        private void ApplyFormatLimits()
        {
            DataFormatAdapter format = (DataFormatAdapter)FormatBinding.Controlled;
            ScaleScroll.SetMinimum((long)format.Minimum);
            ScaleScroll.SetMaximum((long)format.Maximum - 1L);
            ScaleScroll.Value = (long)format.Minimum;
            Controlled.SetScale(format.Minimum);
            OffsetScroll.SetMinimum((long)format.Minimum + 1L);
            OffsetScroll.SetMaximum((long)format.Maximum);
            OffsetScroll.Value = (long)format.Maximum;
            Controlled.SetOffset(format.Maximum);
        }

        /// <summary>
        /// Null until AttachTo or ApplyChange has run.
        /// </summary>
        public PageNavigator Controlled { get { return (PageNavigator)controlled; } }

        /// <summary>
        /// Tree node that BuildContextMenu renames and whose map record it updates; set through
        /// SelectNode.
        /// </summary>
        private TreeNode node;
        public TreeNode Node
        {
            get { return node; }
            set { node = value; }
        }

        /// <summary>
        /// When the pending-page axis is writable, its column count follows rows × value width,
        /// e.g. 16 × 4 = 64; the address limit is then recomputed.
        /// </summary>
        private void OnPageChanged(object sender, EventArgs e)
        {
            Controlled.Page = (Axis)PageControl.Controlled;
            if (PendingPageControl != null && !((Axis)PendingPageControl.Controlled).IsReadOnly())
            {
                (PendingPageControl.Controlled as RangeAdapter).Columns = (int)((ValueControlGroup)PageControl.GetCounter()).Value * ((DataFormatAdapter)FormatBinding.Controlled).NumBytes;
            }

            RecalculateSize();
            NotifyChanged();
        }

        /// <summary>
        /// Refreshes the settings form's details when the page control's enabled state changes.
        /// </summary>
        private void OnPageDetailsRequested(object sender, EventArgs e)
        {
            if (Settings == null) return;
            Settings.PopulateDetails();
        }

        /// <summary>
        /// A new pending-page axis changes the view's byte size, so the address limit is
        /// recomputed.
        /// </summary>
        private void OnPendingPageChanged(object sender, EventArgs e)
        {
            Controlled.PendingPage = (Axis)PendingPageControl.Controlled;
            RecalculateSize();
            NotifyChanged();
        }

        /// <summary>
        /// Refreshes the settings form's controls when the pending-page control's enabled state
        /// changes.
        /// </summary>
        private void OnPendingPageDetailsRequested(object sender, EventArgs e)
        {
            if (Settings == null) return;
            Settings.PopulateControls();
        }

        /// <summary>
        /// A new format changes both the value range and the value width, so the display limits are
        /// reset before the address maximum is recomputed.
        /// </summary>
        private void OnFormatChanged(object sender, EventArgs e)
        {
            Controlled.SetFormatCode((DataFormatAdapter)FormatBinding.Controlled);
            ApplyFormatLimits();
            RecalculateSize();
            NotifyChanged();
        }

        /// <summary>
        /// Stored in the untyped changed field, which NotifyChanged casts back before invoking.
        /// </summary>
        public event EventHandler ObjectChanged
        {
            add { changed = (EventHandler)changed + value; }
            remove { changed = (EventHandler)changed - value; }
        }

        // The names the presenter, the page controls, the settings form and the map-list panel call
        // this controller's parts by.
        public PageNavigator GetSelected() => Source;

        public TreeNode GetSelectedTreeNode() => Node;

        /// <summary>
        /// Binds a tree node, as hovering or dropping a map in the map-list panel does.
        /// </summary>
        public void SelectNode(TreeNode node) => Node = node;

        /// <summary>
        /// The rows and columns bindings are the page and pending-page controls; GetLeftNode and
        /// GetRightNode return the same pair.
        /// </summary>
        public BoundControl GetRowsBinding() => PageControl;

        public BoundControl GetColumnsBinding() => PendingPageControl;

        /// <summary>
        /// The range control sizes itself from its sibling, the page control.
        /// </summary>
        public BoundControl GetBoundControl() => PageControl;

        public BoundControl GetLeftNode() => PageControl;

        public BoundControl GetRightNode() => PendingPageControl;

        /// <summary>
        /// The lower and upper bounds are the scale and offset scroll groups that AutoScale and
        /// ApplyFormatLimits fill.
        /// </summary>
        public ScrollSyncGroup GetLowerBound() => ScaleScroll;

        public ScrollSyncGroup GetUpperBound() => OffsetScroll;

        public ToggleBinding GetValueBinding() => FormatBinding;
    }
}
