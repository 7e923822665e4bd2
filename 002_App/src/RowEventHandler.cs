/*
 * Event handler delegate taking an object sender and CancelableEventArgs.
 */
#pragma warning disable 1591
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using Events.Cancelable;
public delegate void RowEventHandler(object sender, CancelableEventArgs e);
