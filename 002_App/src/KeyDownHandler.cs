/*
 * Key-down delegate whose sender is typed as GridBase2 rather than object, so handlers need no
 * cast.
 */
#pragma warning disable 1591
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using GridControls;
public delegate void KeyDownHandler(GridBase2 sender, KeyEventArgs e);
