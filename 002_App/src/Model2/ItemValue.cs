/*
 * Named item tied to a read-only MapTreeNode, with a settable name and a settable ContainerNode
 * parent.
 */
#pragma warning disable 1591
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using ElementSets;
using SollaBex.Core.Metadata;
namespace Model2
{
	public interface ItemValue
	{
		MapTreeNode Node { get; }
		string Name { get; set; }
		ContainerNode Parent { get; set; }
	}
}
