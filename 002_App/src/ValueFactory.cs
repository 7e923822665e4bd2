/*
 * Internal parameterless generic delegate returning a T, usable for deferred value creation.
 */
#pragma warning disable 1591
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
internal delegate T ValueFactory<T>();
