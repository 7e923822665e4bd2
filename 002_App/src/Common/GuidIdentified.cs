/*
 * Gives each data-block type T one type GUID. The GUID is read once, from the GuidAttribute placed
 * on T itself, and every instance exposes it through TypeGuid.
 */
namespace Common {
    
    public abstract class GuidIdentified<T> : Identity3.DataBlock where T : GuidIdentified<T> {
        
        public static readonly System.Guid SharedGuid;
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static GuidIdentified() {
            // GetCustomAttributes(false) skips inherited attributes, so T needs its own
            // GuidAttribute. Without one, First throws and T's type initializer fails.
            GuidIdentified<T>.SharedGuid = System.Linq.Enumerable.First<Markup.GuidAttribute>(System.Linq.Enumerable.OfType<Markup.GuidAttribute>(((System.Collections.IEnumerable)(typeof(T).GetCustomAttributes(false))))).GetGuid();
        }
        
        public System.Guid TypeGuid {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return SharedGuid;
            }
        }
    }
}
