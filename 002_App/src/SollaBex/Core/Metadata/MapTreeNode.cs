/*
 * A tree node for map metadata that carries flags for root, group and map roles, a name, an
 * integer tag, a system flag and a list of child nodes, with its type identity given by the GUID
 * attribute and the generic base class.
 */
using System;
using SollaBex.Core;

namespace SollaBex.Core.Metadata
{
	[Markup.Guid("B052C511-7948-4F9D-88D4-B7EF0DA248B6")]
	public class MapTreeNode : Common.GuidIdentified<MapTreeNode>
	{
		Guid nodeId;
		bool isRoot;
		bool isGroup;
		bool isMap;
		string name;
		int tag;
		bool system;
		/// <summary>
		/// Child nodes of this node; the list is owned by the node and can be replaced through
		/// Children, including with null.
		/// </summary>
		System.Collections.Generic.List<MapTreeNode> children;
		
		public Guid NodeGuid {
			get { return nodeId; }
			set { nodeId = value; }
		}
		
		public bool IsRoot {
			get { return isRoot; }
			set { isRoot = value; }
		}
		
		public bool IsGroup {
			get { return isGroup; }
			set { isGroup = value; }
		}
		
		public bool IsMap {
			get { return isMap; }
			set { isMap = value; }
		}
		
		public string Name {
			get { return name; }
			set { name = value; }
		}
		
		public int Tag {
			get { return tag; }
			set { tag = value; }
		}
		
		public bool System {
			get { return system; }
			set { system = value; }
		}
		
		public System.Collections.Generic.List<MapTreeNode> Children {
			get { return children; }
			set { children = value; }
		}
		
		public MapTreeNode()
		{
			// Starting with an empty list lets callers add children without a null check.
			Children = new System.Collections.Generic.List<MapTreeNode>();
		}
	}
}
