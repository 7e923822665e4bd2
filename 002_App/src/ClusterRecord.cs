/*
 * Settable count, display label and key object; IComparable lets sorts such as List.Sort order
 * these records.
 */
#pragma warning disable 1591
using System;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
public interface ClusterRecord : IComparable
{
	int Count { get; set; }
	string DisplayLabel { get; set; }
	object ClusterKey { get; set; }
}
