/*
 * Event handler delegate whose argument is an IntervalEventArgs instead of plain EventArgs.
 */
#pragma warning disable 1591
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using Events.Interval;
public delegate void ColumnsEventHandler(object sender, IntervalEventArgs e);
