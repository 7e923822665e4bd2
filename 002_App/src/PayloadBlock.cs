/*
 * Serializable value type holding three byte arrays.
 */
#pragma warning disable 1591
using System;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
[Serializable()]
public struct PayloadBlock
{
	public byte[] Header;
	public byte[] Body;
	/// <summary>
	/// NonSerialized makes formatter-based serialization skip Signature, so after deserialization
	/// it is null.
	/// </summary>
	[NonSerialized()]
	public byte[] Signature;
}
