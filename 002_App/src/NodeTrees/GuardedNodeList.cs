/*
 * A container node that refuses to hold another GuardedNodeList; every other item is passed to the
 * base Add unchanged.
 */
using System.IO;
using System.Runtime.CompilerServices;
using NodeTrees;
using Localization3;
using Model2;
using ElementSets;
namespace NodeTrees
{
	public class GuardedNodeList : ElementSets.ContainerNode
	{
		public GuardedNodeList(SollaBex.Core.Metadata.MapTreeNode node, Documents.EntityCollection entities) : base(node, entities)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Add(Model2.ItemValue a)
		{
			// The is check also rejects subclasses of GuardedNodeList, and it throws before
			// anything reaches the base list.
			if(a is GuardedNodeList) throw new System.IO.InvalidDataException(Localization3.StringTable.GetFormatName(188388));
			base.Add(a);
		}
	}
}
