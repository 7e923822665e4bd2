/*
 * Two string-to-string operations, a read-only Label and an enumeration of names, with the
 * CustomLocalization attribute applied to the interface.
 */
#pragma warning disable 1591
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Collections.Generic;
using System.Collections;
[CustomLocalization()]
public interface ILocalizer
{
	string Localize(string p0_);
	string Shorten(string p0_);
	string Label { get; }
	IEnumerable<string> GetNames();
}
