/*
 * Moves an entity's parent node from its current container to a target item, then clears the
 * entity's System flag and renames it to the target's name. Clone builds a command over the same
 * two references, and Description formats a localized message from both names.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace TreeNodeCommands
{
    using Themes;
    using Jobs;
    using SollaBex.Core.Metadata;
    using MapTreeModel;
    using Addressing;
    using Elements2;
    using Model2;
    using Localization3;
    using ElementSets;

    public class TreeNodeCopyCommand : ICommandItem
    {
        private readonly MapEntity entity;
        private readonly BoundItem target;
        public TreeNodeCopyCommand(MapEntity entity, BoundItem target)
        {
            this.entity = entity;
            this.target = target;
        }
        public void Execute()
        {
            // Outside a group, the node is always removed. Inside a group, a parent with one child
            // (ChildCount 1) returns with nothing changed, so the group is never left empty.
            if (!((MapTreeNode)((ContainerNode)entity.Parent).Node).IsGroup)
            {
                ((ContainerNode)entity.Parent).Remove(entity.GetParentNode());
            }
            else
            {
                BoundItem parent = (BoundItem)entity.Parent;
                if (parent.ChildCount() <= 1)
                {
                    return;
                }
                parent.Remove(entity.GetParentNode());
            }
            target.Add(entity.GetParentNode());
            entity.System = false;
            entity.Name = target.Name;
        }
        public ICommandItem Clone()
        {
            return new TreeNodeCopyCommand(entity, target);
        }
        public string Description {
            // The names are read on each call, so after Execute both placeholders show the
            // target's name.
            get { return string.Format(StringTable.GetFormatName(4310), entity.Name, target.Name); }
        }
    }
}
