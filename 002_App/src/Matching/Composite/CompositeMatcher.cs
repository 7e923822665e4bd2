/*
 * Combines child matchers into one node test, where the inherited state chooses whether every
 * child or any one child must match.
 */
using System;
using System.Collections.Generic;
using NodeTree2;
using Matching;
using Matching;

namespace Matching.Composite
{
    internal class CompositeMatcher : PatternMatcher
    {
        private List < PatternMatcher > children;

        public List < PatternMatcher > GetChildren ( ) {

            return children;

        }

        public void SetChildren ( List < PatternMatcher > value ) {

            children = value ;

        }

        /// <summary>
        /// All stops at the first failing child and Any at the first succeeding one; an empty list
        /// gives true for All and false for Any, and any other state throws.
        /// </summary>
        public override bool Matches ( Node2 node ) {
            switch ( GetCurrentState ( ) ) {
                case MatchState.All:
                    foreach ( PatternMatcher child in GetChildren ( ) ) {
                        if ( ! child.Matches ( node ) ) return false ;
                    }
                    return true ;
                case MatchState.Any:
                    foreach ( PatternMatcher child in GetChildren ( ) ) {
                        if ( child.Matches ( node ) ) return true ;
                    }
                    return false ;
                default:
                    throw new ArgumentOutOfRangeException ( ) ;
            }
        }
    }
}
