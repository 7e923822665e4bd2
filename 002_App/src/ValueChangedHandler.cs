/*
 * Event handler delegate with an object sender and CancelableColumnEventArgs.
 */
#pragma warning disable 1591
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using Events.CancelableColumn;
public delegate void ValueChangedHandler(object sender, CancelableColumnEventArgs e);
