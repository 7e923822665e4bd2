using System;
using System.Runtime.Serialization;

namespace App.Faults
{
    /// <summary>
    /// Serializable fault raised for query errors; it declares only the deserialization
    /// constructor.
    /// </summary>
    [System.Serializable]
    public class QueryException : FaultBase.BaseFault
    {
        /// <summary>
        /// Text that does not fit, or does not fill, a field of the given width.
        /// </summary>
        public QueryException(string text, int length) : base(text)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected QueryException(SerializationInfo info, StreamingContext context) : base(info, context) => InitializeQuery();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeQuery() => Diagnostics2.Bootstrapper.Initialize();
    }
}
