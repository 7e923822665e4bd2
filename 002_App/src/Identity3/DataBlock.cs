/*
 * Exposes one read-only Guid, TypeGuid, for each implementing object.
 */
#pragma warning disable 1591
using System;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
namespace Identity3
{
	public interface DataBlock
	{
		Guid TypeGuid { get; }
	}
}
