/*
 * Supplies an Image for a referenced cell, and also takes on the IEventArgs contract.
 */
#pragma warning disable 1591
using System.CodeDom.Compiler;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using CellEvents;
public interface CellImageProvider : IEventArgs
{
	Image GetImage(CellReference p0_);
}
