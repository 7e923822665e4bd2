/*
 * Flattens a node sequence one level, lazily yielding each inner element that the stored matcher
 * accepts.
 */
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using NodeTree2;

namespace Sequences2 {
    internal class SequenceWrapper : FilterBase {
        private Matching.PatternMatcher source;

        public Matching.PatternMatcher GetSource()
        {
            return source;
        }
        
        public void SetSource(Matching.PatternMatcher value)
        {
            source = value;
        }
        
        /// <summary>
        /// Nothing runs until enumeration starts, and the flag is unused here; set the source
        /// before enumerating.
        /// </summary>
        public override IEnumerable<Node2> WrapSequence(IEnumerable<Node2> current, bool flag)
        {
            foreach (Node2 item in current)
            {
                foreach (Node2 item2 in item)
                {
                    // The matcher is fetched again for every element, so a SetSource call made
                    // mid-enumeration applies to later elements.
                    if (GetSource().Matches(item2))
                    {
                        yield return item2;
                    }
                }
            }
        }
    }
}
