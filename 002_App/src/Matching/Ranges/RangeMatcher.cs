/*
 * Tests a node by selecting nodes with the segment filters and comparing each Boundary among them
 * against Value, with the inherited state choosing the comparison; the first passing node makes
 * the match true.
 */
using System;
using System.Collections.Generic;
using NodeTree2;
using Matching;
using Matching;

namespace Matching.Ranges
{
    internal class RangeMatcher : PatternMatcher
    {
        private List < Sequences2.FilterBase > segments;
        private NodeTree2.Boundary value;

        public List < Sequences2.FilterBase > GetSegments ( ) {

            return segments;

        }

        public void SetSegments ( List < Sequences2.FilterBase > value ) {

            segments = value ;

        }

        public NodeTree2.Boundary Value {

            get { return value ; }

            set {

                this.value = value ; }

        }

        /// <summary>
        /// An empty selection returns false before the state is checked, so an unsupported state
        /// throws only once some node is found.
        /// </summary>
        public override bool Matches ( Node2 node ) {
            IEnumerable < Node2 > found = Matching.NodeQuery.Select ( GetSegments ( ) , node, false ) ;
            foreach ( Node2 item in found ) {
                // Non-Boundary nodes give null here and fail every comparison except Exists.
                NodeTree2.Boundary bound = item as NodeTree2.Boundary;
                switch ( GetCurrentState ( ) ) {
                    case MatchState.Equal:
                        if ( bound != null && bound.Equals ( Value ) ) return true ;
                        break ;
                    case MatchState.NotEqual:
                        if ( bound != null && ! bound.Equals ( Value ) ) return true ;
                        break ;
                    // Returns true on the first selected node of any type, ignoring Value.
                    case MatchState.Exists:
                        return true ;
                    // Comparisons use bound.CompareTo(Value): with found nodes [a non-Boundary
                    // node, a Boundary whose CompareTo gives 1], LessThan returns false, while
                    // GreaterThan skips the first node and returns true on the second.
                    case MatchState.LessThan:
                        if ( bound != null && bound.CompareTo ( Value ) < 0 ) return true ;
                        break ;
                    case MatchState.LessThanOrEqual:
                        if ( bound != null && bound.CompareTo ( Value ) <= 0 ) return true ;
                        break ;
                    case MatchState.GreaterThan:
                        if ( bound != null && bound.CompareTo ( Value ) > 0 ) return true ;
                        break ;
                    case MatchState.GreaterThanOrEqual:
                        if ( bound != null && bound.CompareTo ( Value ) >= 0 ) return true ;
                        break ;
                    default:
                        throw new ArgumentOutOfRangeException ( ) ;
                }
            }

            return false;
        }

        public RangeMatcher() { TraceStart ( ) ; }

        internal static void TraceStart() { Diagnostics2.Bootstrapper.Initialize ( ) ; }
    }
}
