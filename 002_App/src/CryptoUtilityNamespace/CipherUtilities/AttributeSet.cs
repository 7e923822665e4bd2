using System;
using Encoding2;

namespace CryptoUtilityNamespace.CipherUtilities
{
	/// <summary>
	/// A typed content node: SEQUENCE { OBJECT IDENTIFIER type, [0] content (optional) }. PKCS#7
	/// content infos and PKCS#12 certificate bags share this shape. The content is kept as the
	/// [0] node itself, so its first child is the wrapped value.
	/// </summary>
	public class AttributeSet
	{
		private string contentType;
		private ByteBuffer content;

		public AttributeSet()
		{
			content = new ByteBuffer((byte)0xA0);
		}

		public AttributeSet(string type) : this()
		{
			contentType = type;
		}

		public AttributeSet(byte[] data) : this(new ByteBuffer(data))
		{
		}

		public AttributeSet(ByteBuffer node)
		{
			if (node == null)
				throw new ArgumentNullException("node");
			if (node.GetTag() != 0x30 || node.GetChildCount() < 1)
				throw new ArgumentException("A content node is a SEQUENCE that starts with its type.");
			contentType = ValueConverter.DecodeOid(node[0]);
			content = node.GetChildCount() > 1 ? node[1] : new ByteBuffer((byte)0xA0);
		}

		/// <summary>The [0] content node.</summary>
		public ByteBuffer GetContent()
		{
			return content;
		}

		/// <summary>Replaces the [0] content node.</summary>
		public void SetContent(ByteBuffer value)
		{
			content = value;
		}

		/// <summary>The content type, as dotted text.</summary>
		public string GetContentType()
		{
			return contentType;
		}

		public void SetContentType(string value)
		{
			contentType = value;
		}

		/// <summary>The whole node; an empty content is left out.</summary>
		public ByteBuffer GetNode()
		{
			ByteBuffer node = new ByteBuffer((byte)0x30);
			node.AddChild(ValueConverter.EncodeOid(contentType));
			if (content != null && (content.GetChildCount() > 0 || content.Value != null))
				node.AddChild(content);
			return node;
		}
	}
}
