/*
 * A container node in the map tree. It exposes its node as a data block and counts its guarded
 * node list children. It also relocates or deletes map entities through the tree node each entity
 * names as its parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Content;
using Identity3;

namespace Blocks
{
	public class ArchiveEntry : ElementSets.ContainerNode, ContentNode
	{
		public ArchiveEntry(SollaBex.Core.Metadata.MapTreeNode node, Documents.EntityCollection entities) : base(node, entities)
		{
		}

		public Guid EntityGuid { get; set; }

		public DataBlock Data
		{
			get
			{
				return this.Node;
			}
		}

		public int GetGuardedListCount()
		{
			return (from map in this.OfType<NodeTrees.GuardedNodeList>() select map).Count();
		}

		public void MoveEntity(Addressing.MapEntity mapEntity, ElementSets.ContainerNode target)
		{
			ElementSets.ContainerNode parent = mapEntity.GetParentNode().Parent;
			// If the entity already sits in the target, nothing is removed or re-added.
			if (parent == target)
			{
				return;
			}
			parent.Remove(mapEntity.GetParentNode());
			target.Add(mapEntity.GetParentNode());
		}

		public void RemoveEntity(Addressing.MapEntity mapEntity)
		{
			// Takes the node out of the tree first, then detaches the entity from the owning
			// collection.
			mapEntity.GetParentNode().Parent.Remove(mapEntity.GetParentNode());
			((Documents.EntityCollection)this.document).Detach((ContentNode)mapEntity);
		}
	}
}
