using System.Collections.Generic;
using Matching;
using Matching.Composite;
using Matching.Ranges;
using NodeTree2;
using Sequences2;
using Xunit;

namespace Tests.Infrastructure
{
	public class MatcherTests
	{
		/// <summary>
		/// A concrete Node2 with no behaviour of its own, used for both the root and the folder.
		/// </summary>
		private sealed class Folder : Node2
		{
		}

		/// <summary>A root holding one folder with the given values.</summary>
		private static Node2 Tree(params int[] values)
		{
			var root = new Folder();
			var folder = new Folder();
			root.Add(folder);
			foreach (int value in values)
				folder.Add(new Boundary(value));
			return root;
		}

		private static CompositeMatcher Composite(MatchState state, params PatternMatcher[] children)
		{
			var matcher = new CompositeMatcher();
			matcher.SetCurrentState(state);
			matcher.SetChildren(new List<PatternMatcher>(children));
			return matcher;
		}

		/// <summary>Compares the values two levels down (root → folders → values) with value.</summary>
		private static RangeMatcher Range(MatchState state, int value)
		{
			// All with no children accepts every node, so each wrapper passes on every child. Two
			// such segments step root → folder → values.
			var everything = Composite(MatchState.All);
			var children = new SequenceWrapper();
			children.SetSource(everything);
			var matcher = new RangeMatcher();
			matcher.SetCurrentState(state);
			matcher.SetSegments(new List<FilterBase> { children, children });
			matcher.Value = new Boundary(value);
			return matcher;
		}

		[Fact]
		public void RangeMatcherComparesTheValuesItFinds()
		{
			Node2 tree = Tree(1, 5, 9);

			// A comparison matches when at least one found value satisfies it. 9 > 8 holds, 9 > 9
			// does not, and 1 < 2 holds. NotEqual 5 holds through 1 and 9.
			Assert.True(Range(MatchState.GreaterThan, 8).Matches(tree));
			Assert.False(Range(MatchState.GreaterThan, 9).Matches(tree));
			Assert.True(Range(MatchState.GreaterThanOrEqual, 9).Matches(tree));
			Assert.True(Range(MatchState.LessThan, 2).Matches(tree));
			Assert.False(Range(MatchState.LessThanOrEqual, 0).Matches(tree));
			Assert.True(Range(MatchState.Equal, 5).Matches(tree));
			Assert.False(Range(MatchState.Equal, 4).Matches(tree));
			Assert.True(Range(MatchState.NotEqual, 5).Matches(tree));
			Assert.False(Range(MatchState.NotEqual, 7).Matches(Tree(7)));
			// Exists ignores Value and fails only when no value is found.
			Assert.True(Range(MatchState.Exists, 0).Matches(tree));
			Assert.False(Range(MatchState.Exists, 0).Matches(Tree()));
		}

		[Fact]
		public void CompositeMatcherCombinesItsChildren()
		{
			Node2 tree = Tree(1, 5, 9);
			RangeMatcher aboveEight = Range(MatchState.GreaterThan, 8);
			RangeMatcher belowZero = Range(MatchState.LessThan, 0);

			// All needs every child to match and Any needs one. Any with no children is false.
			Assert.False(Composite(MatchState.All, aboveEight, belowZero).Matches(tree));
			Assert.True(Composite(MatchState.Any, aboveEight, belowZero).Matches(tree));
			Assert.True(Composite(MatchState.All, aboveEight, Range(MatchState.Equal, 1)).Matches(tree));
			Assert.False(Composite(MatchState.Any).Matches(tree));
		}

		[Fact]
		public void SequenceWrapperPassesOnOnlyTheChildrenItsMatcherAccepts()
		{
			Node2 tree = Tree(1, 5, 9);
			var folders = new SequenceWrapper();
			folders.SetSource(Composite(MatchState.All));
			var below = new SequenceWrapper();
			var matcher = new RangeMatcher();
			matcher.SetCurrentState(MatchState.GreaterThan);
			matcher.SetSegments(new List<FilterBase> { folders, below });
			matcher.Value = new Boundary(4);

			// ValueBelow(6) passes 1 and 5, and 5 > 4 matches. ValueBelow(5) leaves only 1, so
			// nothing is above 4.
			below.SetSource(new ValueBelow(6));
			Assert.True(matcher.Matches(tree));
			below.SetSource(new ValueBelow(5));
			Assert.False(matcher.Matches(tree));
		}

		/// <summary>Matches a value node below a limit.</summary>
		private sealed class ValueBelow : PatternMatcher
		{
			private readonly int limit;

			public ValueBelow(int limit)
			{
				this.limit = limit;
			}

			/// <summary>
			/// Only Boundary nodes can match. Other node kinds, such as folders, never do.
			/// </summary>
			public override bool Matches(Node2 node) => node is Boundary value && value.CompareTo(new Boundary(limit)) < 0;
		}
	}
}
