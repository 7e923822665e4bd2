using System.Collections.Generic;
using NodeTree2;
using Sequences2;

namespace Matching
{
	/// <summary>The test a matcher applies: a comparison (RangeMatcher) or how children combine
	/// (CompositeMatcher).</summary>
	internal enum MatchState
	{
		Equal,
		NotEqual,
		Exists,
		LessThan,
		LessThanOrEqual,
		GreaterThan,
		GreaterThanOrEqual,
		All,
		Any
	}

	internal static class NodeQuery
	{
		/// <summary>The nodes reached from node by applying each filter in turn.</summary>
		public static IEnumerable<Node2> Select(List<FilterBase> filters, Node2 node, bool flag)
		{
			IEnumerable<Node2> current = new Node2[] { node };
			foreach (FilterBase filter in filters)
				current = filter.WrapSequence(current, flag);
			return current;
		}
	}
}
