/*
 * Binds a set of editor controls to one object that is either a plain size adapter or a
 * DeviceRecord. The constructor wires only a size counter and a primary check box. Checking that
 * box swaps in a new DeviceRecord and sets Enabled, which builds the address, format, enable, name
 * and text groups and routes each of their edits back into the record. Unchecking swaps in a List
 * or Range adapter of the counter's size instead. Edit handlers raise ObjectChanged, and
 * RefreshView copies the bound object's values back into the controls.
 */
using System;
using Items3;
using Controls.Checkable;
using App.Delegates;
using App.Graphing.Addressing;
using App.Graphing.Formatting;
using App.Graphing.ProjectModels;
using App.Kinds;
using App.Maps;
using App.Scrolling;
using App.Toggling;
using ControlGroups;
using Contexts2;
using DeviceMessages;
using DocumentViewer;
using DumpDiffView;
using FileBuffers;
using GridBinding;
using ScrollSync;
using LinkedTextControls;
using Controls.Numeric;
using SollaBex.Mod.Installer;
using ValueControls;
using Wrappers2;

namespace Ui.Bindings
{
    public partial class BoundControl : Controllers.IController<Axis>
    {
        /// <summary>
        /// Holds a DeviceRecord while Enabled is true, otherwise a ListAdapter or RangeAdapter; the
        /// Controlled getter reads it back through an Axis cast.
        /// </summary>
        private object controlled;
        private bool enabled;
        private ValueControlGroup counter;
        private CheckGroup primarySwitch;
        private ScrollSyncGroup range;
        private ToggleBinding observable;
        private CheckGroup secondarySwitch;
        private ControlGroup nameGroup;
        private ControlGroup textGroup;

        /// <summary>
        /// Raised after every write into the bound object, after AttachTo and after RefreshView, so
        /// listeners can re-read Controlled.
        /// </summary>
        public event EventHandler ObjectChanged;
        /// <summary>
        /// Raised only when Enabled is set to true, because the setter returns early on false.
        /// </summary>
        public event EventHandler EnabledChanged;

        public BoundControl(ControlKind kind)
        {
            // InitializeLayout has an empty body, so this call has no effect.
            InitializeLayout(this);
            Type = kind;
            SetCounter(new ValueControlGroup());
            // The counter is wired here rather than in Enabled because it drives the size in both
            // states.
            GetCounter().Action += new SenderEventHandler<IRangeValue>(OnCounterChanged);
            SetPrimarySwitch(new CheckGroup());
            GetPrimarySwitch().Action += new SenderEventHandler<ICheckable>(OnPrimarySwitchChanged);
        }

        public bool Enabled
        {
            get
            {
                return enabled;
            }
            // Setting false only stores the flag and leaves the previously built groups in place.
            // Setting true needs controlled to already be a DeviceRecord and Parent to be set,
            // since the format and file size are read from them.
            set
            {
                enabled = value;
                if (!Enabled)
                    return;
                SetRange(new ScrollSyncGroup());
                // The address range runs from 0 to the source file's size, so an address can point
                // anywhere in that file.
                GetRange().Action += new SenderEventHandler<IScrollBar>(OnAddressChanged);
                GetRange().SetMinimum(0L);
                GetRange().SetMaximum(GetSourceFileOfDocument().GetSize());
                SetObservable(new ToggleBinding());
                GetObservable().AttachTo((controlled as DeviceRecord).GetFormat());
                GetObservable().ObjectChanged += new EventHandler(OnObservableChanged);
                SetSecondarySwitch(new CheckGroup());
                GetSecondarySwitch().Action += new SenderEventHandler<ICheckable>(OnSecondarySwitchChanged);
                SetNameGroup(new ControlGroup());
                GetNameGroup().Action += new SenderEventHandler<TextChangedArgs>(OnNameChanged);
                SetTextGroup(new ControlGroup());
                GetText().Action += new SenderEventHandler<TextChangedArgs>(OnTextChanged);
                if (EnabledChanged != null)
                {
                    EnabledChanged(this, null);
                }
            }
        }

        /// <summary>
        /// The bound object becomes a fresh adapter chosen by Type. A Range control gets
        /// RangeAdapter(30, 0, n), where n is the size of the parent's other bound control; with a
        /// list of size 64 that is RangeAdapter(30, 0, 64).
        /// </summary>
        public void AttachTo(Axis axis)
        {
            controlled = axis;
            if (Type != ControlKind.Range)
            {
                controlled = new ListAdapter(16);
            }
            else
            {
                controlled = new RangeAdapter(30, 0, ((BoundControl)Parent.GetBoundControl()).Controlled.Size);
            }
            if (ObjectChanged != null)
            {
                ObjectChanged(this, null);
            }
        }

        public Axis Controlled
        {
            get
            {
                return (Axis)controlled;
            }
        }

        /// <summary>
        /// Supplies the document chain for the source file, the DataRecord whose Address seeds a
        /// range adapter, and the sibling bound control whose size bounds it.
        /// </summary>
        public DiffNodeController Parent { get; set; }

        public ValueControlGroup GetCounter()
        {
            return counter;
        }

        private void SetCounter(ValueControlGroup value)
        {
            counter = value;
        }

        public CheckGroup GetPrimarySwitch()
        {
            return primarySwitch;
        }

        private void SetPrimarySwitch(CheckGroup value)
        {
            primarySwitch = value;
        }

        /// <summary>
        /// Set once in the constructor; it picks the adapter kind whenever the record is dropped.
        /// </summary>
        private ControlKind Type { get; set; }

        /// <summary>
        /// The counter always takes the axis size. Only a serializable axis is treated as a
        /// DeviceRecord, and its fields are copied into the range, switch, name, text and format
        /// groups. Those groups exist only after Enabled has been set true.
        /// </summary>
        public void AssignControlled(Axis axis)
        {
            controlled = axis;
            GetCounter().Value = axis.Size;
            if (!axis.CanSerialize())
                return;
            GetPrimarySwitch().SetChecked(true);
            DeviceRecord record = (object)axis as DeviceRecord;
            GetRange().Value = record.Address;
            GetSecondarySwitch().SetChecked(record.GetEnabled());
            GetNameGroup().Text = record.Name;
            GetText().Text = record.GetName();
            GetObservable().ApplyModel(record.GetFormat());
        }

        /// <summary>
        /// When enabled, this reattaches the format binding rather than applying a model, then
        /// updates the counter in both states.
        /// </summary>
        public void RefreshView()
        {
            if (Enabled)
            {
                DeviceRecord record = controlled as DeviceRecord;
                GetRange().Value = record.Address;
                GetObservable().AttachTo(record.GetFormat());
                GetSecondarySwitch().SetChecked(record.GetEnabled());
                GetNameGroup().Text = record.Name;
                GetText().Text = record.GetName();
            }
            GetCounter().Value = ((Axis)controlled).Size;
            if (ObjectChanged != null)
            {
                ObjectChanged(this, null);
            }
        }

        public ScrollSyncGroup GetRange()
        {
            return range;
        }

        private void SetRange(ScrollSyncGroup value)
        {
            range = value;
        }

        public ToggleBinding GetObservable()
        {
            return observable;
        }

        private void SetObservable(ToggleBinding value)
        {
            observable = value;
        }

        public CheckGroup GetSecondarySwitch()
        {
            return secondarySwitch;
        }

        private void SetSecondarySwitch(CheckGroup value)
        {
            secondarySwitch = value;
        }

        public ControlGroup GetNameGroup()
        {
            return nameGroup;
        }

        private void SetNameGroup(ControlGroup value)
        {
            nameGroup = value;
        }

        public ControlGroup GetText()
        {
            return textGroup;
        }

        private void SetTextGroup(ControlGroup value)
        {
            textGroup = value;
        }

        /// <summary>
        /// Walks owner, presenter, document node, document model and its link to reach the file
        /// being viewed. Each step is a hard cast, so a different object at any step throws
        /// InvalidCastException.
        /// </summary>
        private BufferedFile GetSourceFileOfDocument()
        {
            DocumentPresenter presenter = (DocumentPresenter)Parent.Parent;
            MapDocumentNode node = (MapDocumentNode)presenter.Model;
            DocumentModel2 model = (DocumentModel2)node.Controlled;
            ObjectLink link = (ObjectLink)model.GetActions();
            return (BufferedFile)link.GetSource();
        }

        private void OnObservableChanged(object sender, EventArgs e)
        {
            // Every group handler below returns while disabled, because controlled is then an
            // adapter and the DeviceRecord cast would give null.
            if (!Enabled)
                return;
            (controlled as DeviceRecord).SetFormat((DataFormatAdapter)GetObservable().Controlled);
            if (ObjectChanged != null)
            {
                ObjectChanged(this, null);
            }
        }

        private void OnTextChanged(TextChangedArgs args)
        {
            if (!Enabled)
                return;
            (controlled as DeviceRecord).SetName(args.Text);
            if (ObjectChanged != null)
            {
                ObjectChanged(this, null);
            }
        }

        private void OnNameChanged(TextChangedArgs args)
        {
            if (!Enabled)
                return;
            (controlled as DeviceRecord).Name = args.Text;
            if (ObjectChanged != null)
            {
                ObjectChanged(this, null);
            }
        }

        private void OnSecondarySwitchChanged(ICheckable sender)
        {
            if (!Enabled)
                return;
            (controlled as DeviceRecord).SetEnabled(sender.Checked);
            if (ObjectChanged != null)
            {
                ObjectChanged(this, null);
            }
        }

        private void OnAddressChanged(IRangeValue sender)
        {
            if (!Enabled)
                return;
            (controlled as DeviceRecord).Address = (int)sender.CurrentValue;
            if (ObjectChanged != null)
            {
                ObjectChanged(this, null);
            }
        }

        private void OnPrimarySwitchChanged(ICheckable sender)
        {
            // Acts only when the check box disagrees with Enabled, so a repeated check with the
            // same state just raises ObjectChanged.
            if (Enabled != sender.Checked)
            {
                if (sender.Checked)
                {
                    // The record must be in place before Enabled is set true, because the Enabled
                    // setter reads its format.
                    CreateDeviceRecord();
                }
                else if (Type == ControlKind.List)
                {
                    controlled = new ListAdapter((int)GetCounter().Value);
                }
                else
                {
                    // A range adapter is rebuilt from the counter's size, the parent record's
                    // Address and the sibling control's size.
                    controlled = new RangeAdapter((int)GetCounter().Value, ((DataRecord)Parent.Controlled).Address, ((BoundControl)Parent.GetBoundControl()).Controlled.Size);
                }
                Enabled = sender.Checked;
            }
            if (ObjectChanged != null)
            {
                ObjectChanged(this, null);
            }
        }

        private void CreateDeviceRecord()
        {
            // The new record starts at address 0 with the counter's size and an empty format on
            // the document's source file.
            controlled = new DeviceRecord((int)GetCounter().Value, 0, GetSourceFileOfDocument(), new DataFormatAdapter());
        }

        /// <summary>
        /// Not guarded by Enabled, so resizing applies to an adapter as well as to a record.
        /// </summary>
        private void OnCounterChanged(IRangeValue sender)
        {
            ((Axis)controlled).SetSize((int)sender.CurrentValue);
            if (ObjectChanged != null)
            {
                ObjectChanged(this, null);
            }
        }

        internal static void InitializeLayout(object a) { }

        // The names the settings form calls the address group and the value text group by.
        public ScrollSyncGroup GetScrollGroup() => GetRange();

        public ControlGroup GetValueLabel() => GetNameGroup();
    }
}
