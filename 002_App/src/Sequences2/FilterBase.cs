using System.Collections.Generic;
using NodeTree2;

namespace Sequences2
{
	/// <summary>One step of a node query: turns the nodes found so far into the next ones.</summary>
	internal abstract class FilterBase
	{
		public abstract IEnumerable<Node2> WrapSequence(IEnumerable<Node2> current, bool flag);
	}
}
