/*
 * Key-press delegate typed to a GridBase2 sender and the Windows Forms KeyPressEventArgs.
 */
#pragma warning disable 1591
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using GridControls;
public delegate void KeyPressHandler(GridBase2 sender, KeyPressEventArgs e);
