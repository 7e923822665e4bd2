/*
 * Links two sets of WinForms controls, left and right, to the left and right nodes of the
 * presenter's diff canvas. PopulateControls does this for the right side and PopulateDetails for
 * the left side, using the same steps. Each one adds a spinner to the node's scroll group, sets
 * its range from zero to the size of the model's source file, and sets its position to the node's
 * device record address. It then creates a relay switch whose check groups take the radios, hands
 * that switch to the node's toggle binding, and attaches text boxes and check boxes to the
 * binding's groups and the node's groups. Preset buttons fill four text boxes on their side from
 * the string table, and closing the form only hides it.
 */
namespace SettingsDialogs {
  using System;
  using System.Windows.Forms;
  using App.Graphing.ProjectModels;
  using App.Scrolling;
  using App.Toggling;
  using Automation.Switching;
  using Contexts2;
  using ControlGroups;
  using DeviceMessages;
  using DocumentViewer;
  using DumpDiffView;
  using FileBuffers;
  using ScrollSync;
  using Ui.Bindings;

  public partial class SettingsForm : Form {
    /// <summary>
    /// Holds the presenter passed to the constructor, typed as object; both populate methods cast
    /// it back to DocumentPresenter.
    /// </summary>
    readonly object Home;
    /// <summary>
    /// Calls PrepareForm before InitializeComponent; the controls the populate methods use are
    /// created by InitializeComponent, so those methods must run after construction.
    /// </summary>
    public SettingsForm(DocumentPresenter home) {
      Home = home;
      PrepareForm(this);
      InitializeComponent();
    }

    /// <summary>
    /// Binds the right-hand controls to the canvas's right node; each call creates a new
    /// RelaySwitch and hands it to the node's binding.
    /// </summary>
    public void PopulateControls() {
      var presenter = (DocumentPresenter)Home;
      // The canvas must be a DiffNodeController and the right node a BoundControl, or the casts
      // throw InvalidCastException.
      var node = (BoundControl)((DiffNodeController)presenter.Canvas).GetRightNode();
      var scroll = (ScrollSyncGroup)node.GetScrollGroup();
      scroll.AddControl((IScrollBar)rightSpinner);
      // The range runs from zero to the source file's size, so a 4096-byte file gives 0 to 4096;
      // both ends are set before Value is assigned.
      scroll.SetMinimum(0L);
      var model = (DocumentModel2)((SollaBex.Mod.Installer.MapDocumentNode)presenter.Model).Controlled;
      scroll.SetMaximum(((BufferedFile)((ObjectLink)model.GetActions()).GetSource()).GetSize());
      // The as cast yields null when Controlled is not a DeviceRecord, and reading Address then
      // throws NullReferenceException.
      scroll.Value = (node.Controlled as DeviceRecord).Address;
      // The relay's five check groups take the four state radios and the released check box before
      // the relay is given to the binding.
      var relay = new RelaySwitch();
      ((CheckGroup)relay.ReadOpened()).AddControl((global::Controls.Checkable.ICheckable)rightOpenedRadio);
      ((CheckGroup)relay.ReadClosed()).AddControl((global::Controls.Checkable.ICheckable)rightClosedRadio);
      ((CheckGroup)relay.ReadLatched()).AddControl((global::Controls.Checkable.ICheckable)rightLatchedRadio);
      ((CheckGroup)relay.ReadEnergized()).AddControl((global::Controls.Checkable.ICheckable)rightEnergizedRadio);
      ((CheckGroup)relay.ReadReleased()).AddControl((global::Controls.Checkable.ICheckable)rightReleasedCheckBox);
      // The binding first takes the relay as its controller, then its amount, total, sign,
      // reciprocal and code groups take the matching controls.
      var binding = (ToggleBinding)node.GetObservable();
      binding.SetController(relay);
      ((LinkedTextControls.ControlGroup)binding.GetAmountLabel()).AddControl((global::TextChangedArgs)rightAmountTextBox);
      ((LinkedTextControls.ControlGroup)binding.GetTotalLabel()).AddControl((global::TextChangedArgs)rightTotalTextBox);
      ((CheckGroup)binding.Signed).AddControl((global::Controls.Checkable.ICheckable)rightSignedCheckBox);
      ((CheckGroup)binding.Reciprocal).AddControl((global::Controls.Checkable.ICheckable)rightReciprocalCheckBox);
      ((LinkedTextControls.ControlGroup)binding.GetCodeLabel()).AddControl((global::TextChangedArgs)rightCodeTextBox);
      ((CheckGroup)node.GetSecondarySwitch()).AddControl((global::Controls.Checkable.ICheckable)rightSecondaryCheckBox);
      ((LinkedTextControls.ControlGroup)node.GetValueLabel()).AddControl((global::TextChangedArgs)rightValueTextBox);
      ((LinkedTextControls.ControlGroup)node.GetText()).AddControl((global::TextChangedArgs)rightCaptionTextBox);
    }

    /// <summary>
    /// Repeats PopulateControls step for step with the left node and left controls; keep the two in
    /// step when changing either.
    /// </summary>
    public void PopulateDetails() {
      var presenter = (DocumentPresenter)Home;
      var node = (BoundControl)((DiffNodeController)presenter.Canvas).GetLeftNode();
      var scroll = (ScrollSyncGroup)node.GetScrollGroup();
      scroll.AddControl((IScrollBar)leftSpinner);
      scroll.SetMinimum(0L);
      var model = (DocumentModel2)((SollaBex.Mod.Installer.MapDocumentNode)presenter.Model).Controlled;
      scroll.SetMaximum(((BufferedFile)((ObjectLink)model.GetActions()).GetSource()).GetSize());
      scroll.Value = (node.Controlled as DeviceRecord).Address;
      var relay = new RelaySwitch();
      ((CheckGroup)relay.ReadOpened()).AddControl((global::Controls.Checkable.ICheckable)leftOpenedRadio);
      ((CheckGroup)relay.ReadClosed()).AddControl((global::Controls.Checkable.ICheckable)leftClosedRadio);
      ((CheckGroup)relay.ReadLatched()).AddControl((global::Controls.Checkable.ICheckable)leftLatchedRadio);
      ((CheckGroup)relay.ReadEnergized()).AddControl((global::Controls.Checkable.ICheckable)leftEnergizedRadio);
      ((CheckGroup)relay.ReadReleased()).AddControl((global::Controls.Checkable.ICheckable)leftReleasedCheckBox);
      var binding = (ToggleBinding)node.GetObservable();
      binding.SetController(relay);
      ((LinkedTextControls.ControlGroup)binding.GetAmountLabel()).AddControl((global::TextChangedArgs)leftAmountTextBox);
      ((LinkedTextControls.ControlGroup)binding.GetTotalLabel()).AddControl((global::TextChangedArgs)leftTotalTextBox);
      ((CheckGroup)binding.Signed).AddControl((global::Controls.Checkable.ICheckable)leftSignedCheckBox);
      ((CheckGroup)binding.Reciprocal).AddControl((global::Controls.Checkable.ICheckable)leftReciprocalCheckBox);
      ((LinkedTextControls.ControlGroup)binding.GetCodeLabel()).AddControl((global::TextChangedArgs)leftCodeTextBox);
      ((CheckGroup)node.GetSecondarySwitch()).AddControl((global::Controls.Checkable.ICheckable)leftSecondaryCheckBox);
      ((LinkedTextControls.ControlGroup)node.GetValueLabel()).AddControl((global::TextChangedArgs)leftValueTextBox);
      ((LinkedTextControls.ControlGroup)node.GetText()).AddControl((global::TextChangedArgs)leftCaptionTextBox);
    }

    void SettingsForm_Load(object sender, EventArgs e) {
    }

    /// <summary>
    /// Cancels every close request and hides the form instead, so this instance and the controls
    /// bound to the nodes stay alive and can be shown again.
    /// </summary>
    void SettingsForm_FormClosing(object sender, FormClosingEventArgs e) {
      e.Cancel = true;
      Hide();
    }

    void SettingsForm_Activated(object sender, EventArgs e) {
    }

    /// <summary>
    /// Each preset button sets total, amount, code and caption on its own side from four
    /// string-table entries, each looked up by a fixed id.
    /// </summary>
    void leftPresetButton1_Click(object sender, EventArgs e) {
      leftTotalTextBox.Text = Localization3.StringTable.GetFormatName(20504);
      leftAmountTextBox.Text = Localization3.StringTable.GetFormatName(20528);
      leftCodeTextBox.Text = Localization3.StringTable.GetFormatName(20550);
      leftCaptionTextBox.Text = Localization3.StringTable.GetFormatName(20556);
    }

    void leftPresetButton2_Click(object sender, EventArgs e) {
      leftTotalTextBox.Text = Localization3.StringTable.GetFormatName(20566);
      leftAmountTextBox.Text = Localization3.StringTable.GetFormatName(20594);
      leftCodeTextBox.Text = Localization3.StringTable.GetFormatName(20616);
      leftCaptionTextBox.Text = Localization3.StringTable.GetFormatName(20622);
    }

    void leftPresetButton3_Click(object sender, EventArgs e) {
      leftTotalTextBox.Text = Localization3.StringTable.GetFormatName(20628);
      leftAmountTextBox.Text = Localization3.StringTable.GetFormatName(20650);
      leftCodeTextBox.Text = Localization3.StringTable.GetFormatName(20672);
      leftCaptionTextBox.Text = Localization3.StringTable.GetFormatName(20678);
    }

    void leftPresetButton4_Click(object sender, EventArgs e) {
      leftTotalTextBox.Text = Localization3.StringTable.GetFormatName(20684);
      leftAmountTextBox.Text = Localization3.StringTable.GetFormatName(20706);
      leftCodeTextBox.Text = Localization3.StringTable.GetFormatName(20728);
      // The fourth preset on each side clears the caption instead of loading an entry.
      leftCaptionTextBox.Text = "";
    }

    /// <summary>
    /// The right-side presets follow the same pattern as the left, using their own ids and the
    /// right text boxes.
    /// </summary>
    void rightPresetButton1_Click(object sender, EventArgs e) {
      rightTotalTextBox.Text = Localization3.StringTable.GetFormatName(20734);
      rightAmountTextBox.Text = Localization3.StringTable.GetFormatName(20758);
      rightCodeTextBox.Text = Localization3.StringTable.GetFormatName(20780);
      rightCaptionTextBox.Text = Localization3.StringTable.GetFormatName(20786);
    }

    void rightPresetButton2_Click(object sender, EventArgs e) {
      rightTotalTextBox.Text = Localization3.StringTable.GetFormatName(20796);
      rightAmountTextBox.Text = Localization3.StringTable.GetFormatName(20824);
      rightCodeTextBox.Text = Localization3.StringTable.GetFormatName(20846);
      rightCaptionTextBox.Text = Localization3.StringTable.GetFormatName(20852);
    }

    void rightPresetButton3_Click(object sender, EventArgs e) {
      rightTotalTextBox.Text = Localization3.StringTable.GetFormatName(20858);
      rightAmountTextBox.Text = Localization3.StringTable.GetFormatName(20880);
      rightCodeTextBox.Text = Localization3.StringTable.GetFormatName(20902);
      rightCaptionTextBox.Text = Localization3.StringTable.GetFormatName(20908);
    }

    void rightPresetButton4_Click(object sender, EventArgs e) {
      rightTotalTextBox.Text = Localization3.StringTable.GetFormatName(20914);
      rightAmountTextBox.Text = Localization3.StringTable.GetFormatName(20936);
      rightCodeTextBox.Text = Localization3.StringTable.GetFormatName(20958);
      rightCaptionTextBox.Text = "";
    }
      /// <summary>
      /// Accepts any object and does nothing with it; the constructor passes the form.
      /// </summary>
      internal static void PrepareForm(object a) { }

      /// <summary>
      /// Casts the argument to Control and subscribes the handler to its Click event; a non-Control
      /// argument throws InvalidCastException.
      /// </summary>
      internal static void AddClickHandler(object control, EventHandler handler) => ((Control)control).Click += handler;

      /// <summary>
      /// Casts the argument to Form and subscribes the handler to its Load event; a non-Form
      /// argument throws InvalidCastException.
      /// </summary>
      internal static void AddLoadHandler(object form, EventHandler handler) => ((Form)form).Load += handler;
  }
}
