/*
 * Carries an integer width as its message, formatted with the invariant culture so the text never
 * depends on locale (for example -3 becomes "-3"). The serialization constructor calls the
 * bootstrapper only after the base has restored its state.
 */
using System;
using System.Runtime.Serialization;

namespace App.Errors
{
    [System.Serializable]
    public class StoreException : FaultBase.BaseFault
    {
        /// <summary>
        /// A field width that is not positive.
        /// </summary>
        public StoreException(int length) : base(length.ToString(System.Globalization.CultureInfo.InvariantCulture)) { }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected StoreException(SerializationInfo info, StreamingContext context) : base(info, context) => InitializeStore();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeStore() => Diagnostics2.Bootstrapper.Initialize();
    }
}
