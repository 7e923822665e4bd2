/*
 * Event handler delegate carrying FaultEventArgs, with an untyped object sender.
 */
#pragma warning disable 1591
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using FaultEvents;
public delegate void NavigationEventHandler(object sender, FaultEventArgs e);
