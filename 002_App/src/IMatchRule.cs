/*
 * Metadata attribute that adds a bool test of whether it applies to a MemberEntry within a given
 * IContext.
 */
#pragma warning disable 1591
using System;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using Services.Binding;
using Services.Container;
public interface IMatchRule : IMetadataAttribute, IEquatable<IMetadataAttribute>
{
	bool AppliesToTarget(IContext p0_, MemberEntry p1_);
}
