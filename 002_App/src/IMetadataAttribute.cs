/*
 * Named, equatable metadata whose value is obtained from an IContext and a MemberEntry, with a
 * read-only ShouldInherit flag.
 */
#pragma warning disable 1591
using System;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using Services.Binding;
using Services.Container;
public interface IMetadataAttribute : IEquatable<IMetadataAttribute>
{
	string Name { get; }
	bool ShouldInherit { get; }
	object GetValue(IContext p0_, MemberEntry p1_);
}
