/*
 * Abstract WinForms panel that holds references to a header, body and footer control and leaves
 * the active split layout, its layout kind and change notification to subclasses. The setters only
 * store the reference; they do not add the control to Controls or trigger a layout pass, so any
 * placement has to be done by the derived panel or its caller.
 */
using System;
using System.Windows.Forms;
using SplitLayouts;
using Layout.Contracts;
using Ui.Layouts;
namespace LayoutControls {
public abstract partial class LayoutPanelBase : System.Windows.Forms.Panel, ILayoutHost {
    private System.Windows.Forms.Control headerControl;
    private System.Windows.Forms.Control bodyControl;
    private System.Windows.Forms.Control footerControl;
    public System.Windows.Forms.Control GetHeaderControl() {
        return headerControl;
    }
    public void SetHeaderControl(System.Windows.Forms.Control control) {
        headerControl = control;
    }
    public System.Windows.Forms.Control GetBodyControl() {
        return bodyControl;
    }
    public void SetBodyControl(System.Windows.Forms.Control control) {
        bodyControl = control;
    }
    public System.Windows.Forms.Control GetFooterControl() {
        return footerControl;
    }
    public void SetFooterControl(System.Windows.Forms.Control control) {
        footerControl = control;
    }
    /// <summary>
    /// Each concrete panel must declare and raise this itself; the base class never fires it.
    /// </summary>
    public abstract event System.EventHandler LayoutChanged;
    public abstract SplitLayouts.SplitLayout CurrentLayout {
        get;
    }
    public abstract global::Ui.Layouts.ILayoutKind Type {
        get;
    }
    protected LayoutPanelBase() {
        InitializeInstance(this);
    }
    internal static void InitializeInstance(object a) { }
}
}
