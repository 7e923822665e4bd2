/*
 * A small tool-window form that asks for one line of text, lets the user confirm or cancel, and
 * passes a non-empty entry to subscribers of Submitted. The constructor runs a static preparation
 * step and then builds and wires the controls in InitializeComponent. ShowPrompt and
 * SetPasswordText both show the form, fill the box and select all of its text. OkButton_Click
 * refuses an empty box with a warning and keeps the form open. Otherwise it hides the form and
 * raises Submitted. Nearly every property access goes through a static wrapper that casts its
 * object argument to the control type it needs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Diagnostics2;
using Enumerations;
using Indexing;
using Localization2;
using Localization3;
using SollaBex2;
using Text.Rendering;
namespace PasswordDialog{
  public partial class PasswordForm:Form{
    /// <summary>
    /// After the constructor sets this to null, nothing shown assigns it, so the check in Dispose
    /// skips it.
    /// </summary>
    private IContainer components;
    Label promptLabel;
    TextBox passwordTextBox;
    Button okButton,cancelButton;
    /// <summary>
    /// Raised only from OkButton_Click, and only after the form is hidden and the box holds at
    /// least one character.
    /// </summary>
    public event PasswordSubmitHandler Submitted;
    /// <summary>
    /// Bootstrapper.Initialize runs before any control exists. InitializeComponent then creates the
    /// controls and hooks up the click and load handlers.
    /// </summary>
    public PasswordForm(){
      PrepareResources();
      components=null;
      PrepareForm(this);
      InitializeComponent();}
    /// <summary>
    /// The selection starts at 0 and its length is the text length. With 8 characters, for example,
    /// all 8 are selected, so the first keystroke replaces the text.
    /// </summary>
    public void ShowPrompt(){
      ShowControl(this);
      SetControlText(passwordTextBox,StringTable.GetFormatName(40808));
      SetSelectionStart(passwordTextBox,0);
      SetSelectionLength(passwordTextBox,GetTextLength(GetControlText(passwordTextBox)));
      FocusControl(passwordTextBox);}
    /// <summary>
    /// Works like ShowPrompt, but with text supplied by the caller instead of a table entry.
    /// </summary>
    public void SetPasswordText(string a){
      ShowControl(this);
      SetControlText(passwordTextBox,a);
      SetSelectionStart(passwordTextBox,0);
      SetSelectionLength(passwordTextBox,GetTextLength(GetControlText(passwordTextBox)));
      FocusControl(passwordTextBox);}
    void PasswordForm_Load(object a,EventArgs b){}
    void OkButton_Click(object a,EventArgs b){
      // Only an empty string fails this test. Text made only of spaces passes and is submitted.
      if(GetTextLength(GetControlText(passwordTextBox))<=0){
        // The warning text comes from the language of the first store returned by
        // SollaBexLauncher, read as ViewerSettings. After the warning, the box is refilled and
        // reselected, and the form stays visible.
        ShowMessageBox(ReadProviderOption(GetProviderLanguage(SollaBexLauncher.GetStoresByKind()[(ResourceIndex)0] as ViewerSettings),(WarningCode)2),StringTable.GetFormatName(40834),MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
        SetControlText(passwordTextBox,StringTable.GetFormatName(40858));
        SetSelectionStart(passwordTextBox,0);
        SetSelectionLength(passwordTextBox,GetTextLength(GetControlText(passwordTextBox)));
        FocusControl(passwordTextBox);
        return;}
      // The form is hidden before subscribers run. The null check skips raising the event when no
      // handler is attached.
      HideControl(this);
      if(Submitted!=null)InvokeSubmitHandler(Submitted,GetControlText(passwordTextBox));}
    /// <summary>
    /// Only hides the form and never raises Submitted. Esc also triggers this handler because the
    /// form's CancelButton is set to this button.
    /// </summary>
    void CancelButton_Click(object a,EventArgs b){HideControl(this);}
    protected override void Dispose(bool disposing){
      if(disposing&&components!=null)DisposeObject(components);
      base.Dispose(disposing);}
    /// <summary>
    /// Layout is suspended while properties are set and resumed at the end. AcceptButton makes
    /// Enter run OkButton_Click.
    /// </summary>
    void InitializeComponent(){
      promptLabel=new Label();
      passwordTextBox=new TextBox();
      okButton=new Button();
      cancelButton=new Button();
      SuspendControlLayout(this);
      SetAutoSize(promptLabel,true);
      SetControlFont(promptLabel,new Font(StringTable.GetFormatName(40878),8.25f,FontStyle.Regular,GraphicsUnit.Point,((byte)(204))));
      SetControlLocation(promptLabel,new Point(12,9));
      SetControlName(promptLabel,StringTable.GetFormatName(40894));
      SetControlSize(promptLabel,new Size(71,13));
      SetTabIndex(promptLabel,0);
      SetControlText(promptLabel,StringTable.GetFormatName(40910));
      SetBackColor(passwordTextBox,GetSilverColor());
      SetBorderStyle(passwordTextBox,BorderStyle.FixedSingle);
      SetControlFont(passwordTextBox,new Font(StringTable.GetFormatName(40938),8.25f,FontStyle.Regular,GraphicsUnit.Point,((byte)(204))));
      SetForeColor(passwordTextBox,GetMaroonColor());
      SetControlLocation(passwordTextBox,new Point(88,6));
      SetControlName(passwordTextBox,StringTable.GetFormatName(40954));
      SetControlSize(passwordTextBox,new Size(254,21));
      SetTabIndex(passwordTextBox,1);
      SetFlatStyle(okButton,FlatStyle.Flat);
      SetControlFont(okButton,new Font(StringTable.GetFormatName(40972),8.25f,FontStyle.Regular,GraphicsUnit.Point,((byte)(204))));
      SetForeColor(okButton,CreateColor(224,224,224));
      SetControlLocation(okButton,new Point(12,33));
      SetControlName(okButton,StringTable.GetFormatName(40988));
      SetControlSize(okButton,new Size(75,23));
      SetTabIndex(okButton,2);
      SetControlText(okButton,StringTable.GetFormatName(41006));
      SetUseVisualStyleBackColor(okButton,true);
      AddClickHandler(okButton,new EventHandler(this.OkButton_Click));
      SetDialogResult(cancelButton,DialogResult.Cancel);
      SetFlatStyle(cancelButton,FlatStyle.Flat);
      SetControlFont(cancelButton,new Font(StringTable.GetFormatName(41014),8.25f,FontStyle.Regular,GraphicsUnit.Point,((byte)(204))));
      SetForeColor(cancelButton,CreateColor(224,224,224));
      SetControlLocation(cancelButton,new Point(267,33));
      SetControlName(cancelButton,StringTable.GetFormatName(41030));
      SetControlSize(cancelButton,new Size(75,23));
      SetTabIndex(cancelButton,3);
      SetControlText(cancelButton,StringTable.GetFormatName(41048));
      SetUseVisualStyleBackColor(cancelButton,true);
      AddClickHandler(cancelButton,new EventHandler(this.CancelButton_Click));
      SetAcceptButton(this,okButton);
      SetAutoScaleDimensions(this,new SizeF(6f,13f));
      SetAutoScaleMode(this,AutoScaleMode.Font);
      SetBackColor(this,CreateColor(64,64,64));
      SetCancelButton(this,cancelButton);
      SetClientSize(this,new Size(354,63));
      AddControl(GetControls(this),cancelButton);
      AddControl(GetControls(this),okButton);
      AddControl(GetControls(this),passwordTextBox);
      AddControl(GetControls(this),promptLabel);
      SetControlFont(this,new Font(StringTable.GetFormatName(41064),8.25f,FontStyle.Regular,GraphicsUnit.Point,((byte)(204))));
      SetForeColor(this,CreateColor(224,224,224));
      SetFormBorderStyle(this,FormBorderStyle.FixedToolWindow);
      SetFormControlName(this,StringTable.GetFormatName(41080));
      SetStartPosition(this,FormStartPosition.CenterScreen);
      SetControlText(this,StringTable.GetFormatName(41110));
      AddLoadHandler(this,new EventHandler(this.PasswordForm_Load));
      ResumeControlLayout(this,false);
      PerformControlLayout(this);}
    internal static void PrepareResources(){Bootstrapper.Initialize();}
    internal static void ShowControl(object a){((Control)a).Show();}
    internal static void SetControlText(object a,object b){((Control)a).Text=(string)b;}
    internal static void SetSelectionStart(object a,int b){((TextBoxBase)a).SelectionStart=b;}
    internal static object GetControlText(object a){return ((Control)a).Text;}
    internal static int GetTextLength(object a){return ((string)a).Length;}
    internal static void SetSelectionLength(object a,int b){((TextBoxBase)a).SelectionLength=b;}
    internal static bool FocusControl(object a){return ((Control)a).Focus();}
    internal static void HideControl(object a){((Control)a).Hide();}
    /// <summary>
    /// Invoking a multicast delegate calls each subscriber in the order it was added.
    /// </summary>
    internal static void InvokeSubmitHandler(object a,object b){((PasswordSubmitHandler)a).Invoke((string)b);}
    internal static object GetProviderLanguage(object a){return ((ViewerSettings)a).Language;}
    internal static object ReadProviderOption(object a,WarningCode b){return ((LanguageInfo)a).GetWarningMessage(b);}
    internal static DialogResult ShowMessageBox(object a,object b,MessageBoxButtons c,MessageBoxIcon d){
      return MessageBox.Show((string)a,(string)b,c,d);}
    internal static void DisposeObject(object a){((IDisposable)a).Dispose();}
    internal static void SuspendControlLayout(object a){((Control)a).SuspendLayout();}
    internal static void SetAutoSize(object a,bool b){((Control)a).AutoSize=b;}
    internal static void SetControlFont(object a,object b){((Control)a).Font=(Font)b;}
    internal static void SetControlLocation(object a,Point b){((Control)a).Location=b;}
    internal static void SetControlName(object a,object b){((Control)a).Name=(string)b;}
    internal static void SetControlSize(object a,Size b){((Control)a).Size=b;}
    internal static void SetTabIndex(object a,int b){((Control)a).TabIndex=b;}
    internal static Color GetSilverColor(){return Color.Silver;}
    internal static void SetBackColor(object a,Color b){((Control)a).BackColor=b;}
    internal static void SetBorderStyle(object a,BorderStyle b){((TextBoxBase)a).BorderStyle=b;}
    internal static Color GetMaroonColor(){return Color.Maroon;}
    internal static void SetForeColor(object a,Color b){((Control)a).ForeColor=b;}
    internal static void SetFlatStyle(object a,FlatStyle b){((ButtonBase)a).FlatStyle=b;}
    /// <summary>
    /// The three-argument FromArgb gives an opaque color. For example, 64,64,64 is the form's dark
    /// grey background.
    /// </summary>
    internal static Color CreateColor(int a,int b,int c){return Color.FromArgb(a,b,c);}
    internal static void SetUseVisualStyleBackColor(object a,bool b){((ButtonBase)a).UseVisualStyleBackColor=b;}
    internal static void SetDialogResult(object a,DialogResult b){((Button)a).DialogResult=b;}
    internal static void SetAcceptButton(object a,object b){((Form)a).AcceptButton=(IButtonControl)b;}
    internal static void SetAutoScaleDimensions(object a,SizeF b){((ContainerControl)a).AutoScaleDimensions=b;}
    internal static void SetAutoScaleMode(object a,AutoScaleMode b){((ContainerControl)a).AutoScaleMode=b;}
    internal static void SetCancelButton(object a,object b){((Form)a).CancelButton=(IButtonControl)b;}
    internal static void SetClientSize(object a,Size b){((Form)a).ClientSize=b;}
    internal static object GetControls(object a){return ((Control)a).Controls;}
    internal static void AddControl(object a,object b){((Control.ControlCollection)a).Add((Control)b);}
    internal static void SetFormBorderStyle(object a,FormBorderStyle b){((Form)a).FormBorderStyle=b;}
    internal static void SetFormControlName(object a,object b){((Control)a).Name=(string)b;}
    internal static void SetStartPosition(object a,FormStartPosition b){((Form)a).StartPosition=b;}
    internal static void ResumeControlLayout(object a,bool b){((Control)a).ResumeLayout(b);}
    internal static void PerformControlLayout(object a){((Control)a).PerformLayout();}
    public delegate void PasswordSubmitHandler(string name);
      /// <summary>
      /// Does nothing with its argument.
      /// </summary>
      internal static void PrepareForm(object a) { }
  }
}
