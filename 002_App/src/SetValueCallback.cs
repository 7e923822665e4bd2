/*
 * Delegate that receives a target and a value, both typed as object.
 */
#pragma warning disable 1591
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
public delegate void SetValueCallback(object target, object value);
