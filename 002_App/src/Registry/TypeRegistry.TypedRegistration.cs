namespace Registry {
    
    public partial class TypeRegistry {
        
        internal static void InitializeInstance(object a) { }
        
        public partial class TypedRegistration<T> {
            
            /// <summary>
            /// The slot of T's type guid, the guid its blocks report as their TypeGuid.
            /// </summary>
            public TypedRegistration(TypeRegistry owner) : base(owner, Common.GuidIdentified<T>.SharedGuid) {
            }
        }
    }
}
