/*
 * Settable Text with a TextChanged event, layered on the IEnableVisible contract.
 */
#pragma warning disable 1591
using System;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using Visibility;
public interface TextChangedArgs : IEnableVisible
{
	string Text { get; set; }
	event EventHandler TextChanged;
}
