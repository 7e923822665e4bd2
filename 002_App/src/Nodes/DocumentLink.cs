/*
 * Ties a map tree node to its map entity. It can be built from an existing map node, which looks
 * up the entity by the node's guid. It can also be built from an entity, which attaches it and
 * creates a fresh map node. Both constructors register this link as the entity's parent node.
 */
using System.IO;
using Content;

namespace Nodes
{
	public class DocumentLink : Model2.ItemValue
	{
		private readonly object entity;

		public ElementSets.ContainerNode Parent { get; set; }

		public string Name
		{
			get
			{
				return (string)((Addressing.MapEntity)this.entity).Name;
			}
			// Reads come from the entity, but writes change only the node's name; the write is
			// skipped when Node is null.
			set
			{
				if (this.Node != null)
				{
					this.Node.Name = value;
				}
			}
		}

		public Addressing.MapEntity GetEntity()
		{
			return (Addressing.MapEntity)entity;
		}

		public SollaBex.Core.Metadata.MapTreeNode Node { get; private set; }

		public DocumentLink(SollaBex.Core.Metadata.MapTreeNode node, Documents.EntityCollection entities)
		{
			// Only map nodes carry an entity guid to resolve.
			if (!node.IsMap)
			{
				throw new InvalidDataException(Localization3.StringTable.GetFormatName(188700));
			}

			this.Node = node;
			this.entity = entities.GetEntity<Addressing.MapEntity>(node.NodeGuid);

			((Addressing.MapEntity)this.entity).SetParentNode(this);
		}

		public DocumentLink(Addressing.MapEntity mapEntity, Documents.EntityCollection entities)
		{
			this.entity = mapEntity;
			entities.Attach((ContentNode)mapEntity);

			// The new node copies the entity's name and guid and is marked as a plain map.
			this.Node = new SollaBex.Core.Metadata.MapTreeNode()
			{
				IsMap = true,
				IsGroup = false,
				IsRoot = false,
				Name = (string)mapEntity.Name,
				NodeGuid = mapEntity.EntityGuid
			};

			((Addressing.MapEntity)this.entity).SetParentNode(this);
		}
	}
}
