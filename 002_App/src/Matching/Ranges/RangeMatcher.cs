using System;
using System.Collections.Generic;
using lLMkof1VrUGVRy2OMt6;
using Matching;
using OXScqbdKiHgvAMJcQam;

namespace Matching.Ranges
{
    internal class RangeMatcher : PatternMatcher
    {
        private List < vsDJ5wdQuUHKc1Y8ZH7.FilterBase > segments;
        private vlShZw1QVGX7lcqCJdK.Boundary value;

        public List < vsDJ5wdQuUHKc1Y8ZH7.FilterBase > GetSegments ( ) {

            return segments;

        }

        public void SetSegments ( List < vsDJ5wdQuUHKc1Y8ZH7.FilterBase > value ) {

            segments = value ;

        }

        public vlShZw1QVGX7lcqCJdK.Boundary Value {

            get { return value ; }

            set {

                this.value = value ; }

        }

        public override bool Matches ( Node2 node ) {
            // Every node found at the segment paths is tried; the first one that passes decides.
            IEnumerable < Node2 > found = xWfXB3dwTigIAKMUIcX.NodeQuery.Select ( GetSegments ( ) , node, false ) ;
            foreach ( Node2 item in found ) {
                vlShZw1QVGX7lcqCJdK.Boundary bound = item as vlShZw1QVGX7lcqCJdK.Boundary;
                switch ( GetCurrentState ( ) ) {
                    case MatchState.Equal:
                        // Nodes that are not a Boundary are skipped by every comparison except
                        // Exists.
                        if ( bound != null && bound.Equals ( Value ) ) return true ;
                        break ;
                    case MatchState.NotEqual:
                        // NotEqual passes if any found Boundary differs, even when another equals
                        // Value.
                        if ( bound != null && ! bound.Equals ( Value ) ) return true ;
                        break ;
                    case MatchState.Exists:
                        // Exists passes on the first node found of any type; with no nodes found
                        // it fails.
                        return true ;
                    case MatchState.LessThan:
                        // CompareTo is called on the found bound, so LessThan means found value
                        // below Value.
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
                        // A state that is not a value rule only throws if at least one node is
                        // found.
                        throw new ArgumentOutOfRangeException ( ) ;
                }
            }

            // Reached when nothing is found or no found node passes.
            return false;
        }

        public RangeMatcher() { TraceStart ( ) ; }

        internal static void TraceStart() { Diagnostics2.Bootstrapper.Initialize ( ) ; }
    }
}
