/*
 * Base for node matchers: subclasses implement Matches, and the state stored here through
 * GetCurrentState and SetCurrentState selects the comparison they apply.
 */
using NodeTree2;
using Matching;

namespace Matching
{
    internal abstract partial class PatternMatcher
    {
        private MatchState currentState;

        public abstract bool Matches ( Node2 node ) ;

        public MatchState GetCurrentState ( ) {

            return currentState;

        }

        public void SetCurrentState ( MatchState state ) {

            currentState = state ;

        }

        /// <summary>
        /// Runs for every subclass before that subclass's own constructor body.
        /// </summary>
        protected PatternMatcher ( ) {

            TraceInit ( ) ;
            RegisterInstance ( this ) ;
        }

        internal static void TraceInit ( ) {
            Diagnostics2.Bootstrapper.Initialize ( ) ;
        }
                internal static void RegisterInstance(object a) { }
    }
}
