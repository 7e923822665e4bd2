/*
 * Maps one non-generic sequence to another; the interface fixes neither element types nor count.
 */
#pragma warning disable 1591
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Collections.Generic;
using System.Collections;
public interface IEnumerableTransformer
{
	IEnumerable Transform(IEnumerable p0_);
}
