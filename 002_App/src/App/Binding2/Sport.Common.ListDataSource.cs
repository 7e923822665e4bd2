/*
 * ValueBinder converts values between three lists that are matched by position: sourceList holds
 * the keys, and valueList and displayList hold the paired entries at the same index.
 * AttachHandlers subscribes three handlers to a validator's conversion events. Each handler finds
 * the event value's index in one list and writes the item at that index from another list back
 * into the event args, then marks the entry Converted. When no match is found, the entry is marked
 * Failed only while isActive is true. The lists must be set before events fire, because a handler
 * that needs sourceList throws when it is null.
 */
namespace App.Binding2 {
    
    
    public partial class ValueBinder {
        
        /// <summary>
        /// Key list. Every handler searches it first, so a null value here makes any handler that
        /// gets past its own early-return check throw.
        /// </summary>
        private object sourceList;
        
        /// <summary>
        /// Compared by exact Type equality, so a subclass or a different type makes the
        /// object-conversion handlers skip the event.
        /// </summary>
        private System.Type targetType;
        
        /// <summary>
        /// Needed by the two object-conversion handlers. If it is null, both return without
        /// touching the event.
        /// </summary>
        private object displayList;
        
        /// <summary>
        /// Read only by OnValueToDisplayString. While it is null, that handler does nothing.
        /// </summary>
        private object valueList;
        
        /// <summary>
        /// When false, a failed lookup leaves the event's value and status as they were instead of
        /// marking it Failed.
        /// </summary>
        private bool isActive;

        /// <summary>
        /// Sets up with string as the target type, no lists and no subscriptions. The lists must be
        /// assigned before any conversion event arrives.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ValueBinder()
        {
            Prepare();
            targetType = ResolveType(typeof(string).TypeHandle);
            isActive = true;
            RegisterInstance(this);
        }

        /// <summary>
        /// A null targetType falls back to string. The lists are assigned before subscribing, so no
        /// handler can run against unset lists from this constructor. A null provider just skips
        /// subscription.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ValueBinder(Conversion.Values.IValidator provider, System.Collections.IList keysList, System.Collections.IList valuesList, System.Collections.IList displayList, System.Type targetType)
        {
            Prepare();
            this.targetType = targetType ?? ResolveType(typeof(string).TypeHandle);
            isActive = true;
            RegisterInstance(this);
            SourceList = keysList;
            ValueList = valuesList;
            DisplayList = displayList;
            if (!(provider == null))
            {
                AttachHandlers(provider);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AttachHandlers(Conversion.Values.IValidator provider)
        {
            AddDisplayStringHandler(provider, new Conversion.Events.ConversionHandler(this.OnValueToDisplayString));
            AddObjectToValueHandler(provider, new Conversion.Events.ConversionHandler(this.OnObjectToValue));
            AddValueToObjectHandler(provider, new Conversion.Events.ConversionHandler(this.OnValueToObject));
        }

        /// <summary>
        /// Removal works because new delegates for the same instance method and target compare
        /// equal to the ones added. It must be given the same provider that AttachHandlers
        /// received.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DetachHandlers(Conversion.Values.IValidator provider)
        {
            RemoveDisplayStringHandler(provider, new Conversion.Events.ConversionHandler(this.OnValueToDisplayString));
            RemoveObjectToValueHandler(provider, new Conversion.Events.ConversionHandler(this.OnObjectToValue));
            RemoveValueToObjectHandler(provider, new Conversion.Events.ConversionHandler(this.OnValueToObject));
        }

        /// <summary>
        /// The list fields are typed object, and each property casts them back to IList. Since the
        /// setters only accept IList, the cast cannot fail for values set through them.
        /// </summary>
        public System.Collections.IList SourceList
        {
            get
            {
                return ((System.Collections.IList)(this.sourceList));
            }
            set
            {
                sourceList = value;
            }
        }

        public System.Collections.IList DisplayList
        {
            get
            {
                return ((System.Collections.IList)(this.displayList));
            }
            set
            {
                displayList = value;
            }
        }

        public System.Type TargetType
        {
            get
            {
                return this.targetType;
            }
            set
            {
                targetType = value;
            }
        }

        public System.Collections.IList ValueList
        {
            get
            {
                return ((System.Collections.IList)(this.valueList));
            }
            set
            {
                valueList = value;
            }
        }

        /// <summary>
        /// Can be changed at any time. Handlers read it on each failed lookup.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return this.isActive;
            }
            set
            {
                isActive = value;
            }
        }

        /// <summary>
        /// Maps a key to its paired entry. The value is looked up in sourceList, and the item at
        /// the same index in valueList replaces it. For example, with sourceList ["A","B"],
        /// valueList ["x","y"] and value "B", the index is 1, so the value becomes "y".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnValueToDisplayString(object sender, ChangeEvents.ChangeEventArgs e)
        {
            if (this.valueList == null)
            {
                return;
            }
            // The check on valueList comes first, so an unset valueList is ignored quietly,
            // whereas an unset sourceList throws.
            if (this.sourceList == null)
            {
                throw new System.ApplicationException(Localization3.StringTable.GetFormatName(217158));
            }
            int index = IndexOfItem(this.sourceList, GetEntryValue(e));
            if (index < 0)
            {
                if (this.isActive)
                {
                    SetEntryStatus(e, ChangeTracking.ChangeKind.Failed);
                }
                return;
            }
            SetEntryValue(e, GetItemAt(this.valueList, index));
            SetEntryStatus(e, ChangeTracking.ChangeKind.Converted);
        }

        /// <summary>
        /// Accepts either a key or a display entry and always writes the matching key. With
        /// sourceList ["A","B"], displayList ["Alpha","Beta"] and value "Beta", sourceList has no
        /// match, displayList gives index 1, and the value becomes "B". The value "A" stays "A" but
        /// is still marked Converted.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnObjectToValue(object sender, ChangeEvents.ChangeEventArgs e)
        {
            // A null value, or one whose runtime type differs from TargetType, is left for other
            // subscribers.
            if (this.displayList == null || GetEntryValue(e) == null || GetEntryValue(e).GetType() != TargetType)
            {
                return;
            }
            if (this.sourceList == null)
            {
                throw new System.ApplicationException(Localization3.StringTable.GetFormatName(217210));
            }
            int index = IndexOfItem(this.sourceList, GetEntryValue(e));
            if (index < 0)
            {
                // An index found in displayList is used in sourceList. If displayList is longer
                // than sourceList, a match beyond sourceList's end reaches its indexer out of
                // range.
                index = IndexOfItem(this.displayList, GetEntryValue(e));
                if (index < 0)
                {
                    if (this.isActive)
                    {
                        SetEntryStatus(e, ChangeTracking.ChangeKind.Failed);
                    }
                    return;
                }
            }
            SetEntryValue(e, GetItemAt(this.sourceList, index));
            SetEntryStatus(e, ChangeTracking.ChangeKind.Converted);
        }

        /// <summary>
        /// Maps a key to its display entry, the reverse of the lookup above. Unlike
        /// OnObjectToValue, it is gated on the type the event asks for, not on the value's own
        /// type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnValueToObject(object sender, ChangeEvents.ChangeEventArgs e)
        {
            if (this.displayList == null || GetEntryType(e) != TargetType)
            {
                return;
            }
            if (this.sourceList == null)
            {
                throw new System.ApplicationException(Localization3.StringTable.GetFormatName(217262));
            }
            int index = IndexOfItem(this.sourceList, GetEntryValue(e));
            if (index < 0)
            {
                if (this.isActive)
                {
                    SetEntryStatus(e, ChangeTracking.ChangeKind.Failed);
                }
                return;
            }
            // An index past the end of displayList reaches its indexer out of range, so the lists
            // must have equal length.
            SetEntryValue(e, GetItemAt(this.displayList, index));
            SetEntryStatus(e, ChangeTracking.ChangeKind.Converted);
        }

        /// <summary>
        /// Run first in both constructors, before any field is assigned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Prepare()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }

        /// <summary>
        /// Called with typeof(string).TypeHandle, which yields typeof(string).
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Type ResolveType(System.RuntimeTypeHandle handle)
        {
            return System.Type.GetTypeFromHandle(handle);
        }

        /// <summary>
        /// The helpers below take object parameters and cast inside, so an argument of the wrong
        /// type throws InvalidCastException at the cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddDisplayStringHandler(object validator, object handler)
        {
            ((Conversion.Values.IValidator)(validator)).ConvertingValueToDisplayString += ((Conversion.Events.ConversionHandler)(handler));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddObjectToValueHandler(object validator, object handler)
        {
            ((Conversion.Values.IValidator)(validator)).ConvertingObjectToValue += ((Conversion.Events.ConversionHandler)(handler));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddValueToObjectHandler(object validator, object handler)
        {
            ((Conversion.Values.IValidator)(validator)).ConvertingValueToObject += ((Conversion.Events.ConversionHandler)(handler));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RemoveDisplayStringHandler(object validator, object handler)
        {
            ((Conversion.Values.IValidator)(validator)).ConvertingValueToDisplayString -= ((Conversion.Events.ConversionHandler)(handler));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RemoveObjectToValueHandler(object validator, object handler)
        {
            ((Conversion.Values.IValidator)(validator)).ConvertingObjectToValue -= ((Conversion.Events.ConversionHandler)(handler));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RemoveValueToObjectHandler(object validator, object handler)
        {
            ((Conversion.Values.IValidator)(validator)).ConvertingValueToObject -= ((Conversion.Events.ConversionHandler)(handler));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetEntryValue(object e)
        {
            return ((ChangeEvents.ChangeEventArgs)(e)).Value;
        }

        /// <summary>
        /// Returns -1 when the item is absent, which callers treat as a failed lookup. For standard
        /// list types, duplicates resolve to the first match, which uses Equals rather than
        /// reference identity.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int IndexOfItem(object list, object item)
        {
            return ((System.Collections.IList)(list)).IndexOf(item);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetItemAt(object list, int index)
        {
            return ((System.Collections.IList)(list))[index];
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetEntryValue(object e, object value)
        {
            ((ChangeEvents.ChangeEventArgs)(e)).Value = value;
        }

        /// <summary>
        /// Goes through SetStatus on the event args, the only way these handlers report Converted
        /// or Failed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetEntryStatus(object e, ChangeTracking.ChangeKind kind)
        {
            ((ChangeEvents.ChangeEventArgs)(e)).SetStatus(kind);
        }

        /// <summary>
        /// Returns the type the event requests, as opposed to the runtime type of its current
        /// value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Type GetEntryType(object e)
        {
            return ((ChangeEvents.ChangeEventArgs)(e)).GetDesiredType();
        }
        internal static void RegisterInstance(object a) { }
    }
}
