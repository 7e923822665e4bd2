using System;
using Ranges;

namespace ExceptionEvents {
    /// <summary>
    /// An event carrying an exception that was thrown.
    /// </summary>
    public class ExceptionEventArgs : System.EventArgs {
        #region Fields (2) 

        /// <summary>
        /// Stored as object and cast back to Exception on read. A null error is kept and returned
        /// as null.
        /// </summary>
        private object exception;
        private bool handled;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Creates a new <see cref="ExceptionEventArgs"/> object.
        /// </summary>
        /// <param name="error">The <see cref="System.Exception"/> that was thrown.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ExceptionEventArgs(Exception error) {
            exception = error;
            // This assignment is redundant because bool already defaults to false. It does make
            // clear that every exception starts out unhandled until a handler calls
            // SetHandled(true).
            handled = false;
        }

        #endregion Constructors 

        #region Properties (2) 

        /// <summary>
        /// The <see cref="System.Exception"/> that was thrown.
        /// </summary>
        /// <value>The exception.</value>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public Exception Exception() {
            // The constructor only takes an Exception, so this cast can only return the original
            // exception or null.
            return (Exception)exception;
        }

        /// <summary>
        /// Whether the exception has been handled.
        /// </summary>
        /// <value>The handled flag.</value>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsHandled() {
            return handled;
        }
        /// <summary>
        /// The code that raised the event should check IsHandled after the handlers run to decide
        /// whether the error still needs to be dealt with. Any handler can set the flag back to
        /// false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public void SetHandled(bool value) {
            handled = value;
        }

        #endregion Properties 
    }
}
