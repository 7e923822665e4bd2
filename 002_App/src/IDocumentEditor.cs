/*
 * A Painter that also exposes a settable CellData document and its DocumentStyle format.
 */
#pragma warning disable 1591
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using App.Rendering2;
using Cells;
public interface IDocumentEditor : Painter
{
	CellData Document { get; set; }
	DocumentStyle Format { get; set; }
}
