/*
 * Pairs a Type with a Create method that returns an object for a given IContext.
 */
#pragma warning disable 1591
using System;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using Services.Container;
public interface TypeInfo
{
	Type Type { get; }
	object Create(IContext p0_);
}
