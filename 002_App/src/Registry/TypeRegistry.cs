/*
 * Maps type GUIDs to DumpSerializer instances. CreateSlot and RegisterType<T> return slot objects
 * bound to this registry, and Store or StoreTypeRecord on a slot writes into its shared
 * dictionary. GetRegistered reads that dictionary later, so a serializer has to be stored before
 * anything looks up its GUID.
 */
using Serialization;

namespace Registry {
    
    public partial class TypeRegistry {
        
        /// <summary>
        /// Holds one serializer per GUID, and a later Store under the same GUID replaces the
        /// earlier one.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<System.Guid, DumpSerializer> serializers;
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RegistrationSlot CreateSlot(System.Guid guid) {
            return new RegistrationSlot(this, guid);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TypedRegistration<T> RegisterType<T>()
            where T : Common.GuidIdentified<T> {
            return new TypedRegistration<T>(this);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DumpSerializer GetRegistered(System.Guid guid) {
            // The dictionary indexer throws KeyNotFoundException for an unregistered GUID instead
            // of returning null.
            return serializers[guid];
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TypeRegistry() {
            serializers = new System.Collections.Generic.Dictionary<System.Guid, DumpSerializer>();
            InitializeInstance(this);
        }
        
        public partial class RegistrationSlot {
            
            /// <summary>
            /// The owner is held as object, and Store casts it back to TypeRegistry, which the
            /// constructor's parameter type ensures unless null was passed.
            /// </summary>
            private readonly object registry;
            
            private readonly System.Guid guid;
            
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public RegistrationSlot(TypeRegistry owner, System.Guid slotGuid) {
                InitializeInstance(this);
                registry = owner;
                guid = slotGuid;
            }
            
            /// <summary>
            /// Writes into the owning registry's private dictionary, which a nested class may
            /// reach. Storing twice under the same GUID overwrites the first entry.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Store(DumpSerializer serializer) {
                ((TypeRegistry)(registry)).serializers[guid] = serializer;
            }
            internal static void InitializeInstance(object a) { }
        }
        
        public partial class TypedRegistration<T> : TypeRegistry.RegistrationSlot
            where T : Common.GuidIdentified<T> {
            
            /// <summary>
            /// Stores a Bridge.ObjectSerializer built for typeof(T) under this slot's GUID.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void StoreTypeRecord() {
                Store(new Serialization.Bridge.ObjectSerializer(typeof(T)));
            }
        }
    }
}
