/*
 * Delegate type that builds a Control from a model object, a list column and a cell value.
 */
#pragma warning disable 1591
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using Columns;
public delegate Control CellContentProvider(object model, ListColumn column, object value);
