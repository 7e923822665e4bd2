/*
 * Lets a Dictionary hold a null key by keeping that one entry in two extra fields beside the base
 * table. The shadowing indexer, ContainsKey and the two list getters send null keys to those
 * fields and pass every other key to the base class. Because these members hide the base ones with
 * new instead of overriding them, code that holds this object as a plain Dictionary skips the null
 * handling.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Diagnostics2;

namespace Collections
{
  internal class NullKeyDictionary<TKey, TValue> : Dictionary<TKey, TValue>
  {
    private bool hasNullKey;
    private TValue nullKeyValue;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public NullKeyDictionary()
    {
      Bootstrapper.Initialize();
    }

    public new TValue this[TKey key]
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        // Null is tested by reference, so for non-nullable value-type keys this branch is never
        // taken.
        if (object.ReferenceEquals((object) key, (object) null))
        {
          if (this.hasNullKey)
            return this.nullKeyValue;
          throw new KeyNotFoundException();
        }
        return base[key];
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        if (object.ReferenceEquals((object) key, (object) null))
        {
          // A second write with a null key just overwrites the stored value.
          this.hasNullKey = true;
          this.nullKeyValue = value;
        }
        else
          base[key] = value;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public new bool ContainsKey(TKey key)
    {
      if (object.ReferenceEquals((object) key, (object) null))
        return this.hasNullKey;
      return base.ContainsKey(key);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName]
    public IList GetKeyList()
    {
      // The base Keys collection never contains the null entry, so null is appended after all
      // ordinary keys.
      ArrayList l = new ArrayList((ICollection) this.Keys);
      if (this.hasNullKey)
        l.Add((object) null);
      return (IList) l;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName]
    public IList<TValue> GetValueList()
    {
      List<TValue> tValueList = new List<TValue>((IEnumerable<TValue>) this.Values);
      // The null key's value goes last, matching the position of null in GetKeyList.
      if (this.hasNullKey)
        tValueList.Add(this.nullKeyValue);
      return (IList<TValue>) tValueList;
    }
  }
}
