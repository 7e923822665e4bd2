using System.Collections.Generic;

/// <summary>
/// Several values per key: the kernel's bindings by service type.
/// </summary>
public class TypeBindings<TKey, TValue>
{
    private readonly Dictionary<TKey, List<TValue>> items = new Dictionary<TKey, List<TValue>>();

    /// <summary>
    /// The values under the key, in the order they were added; an empty list for a new key.
    /// </summary>
    public ICollection<TValue> this[TKey key]
    {
        get
        {
            List<TValue> values;
            if (!items.TryGetValue(key, out values))
            {
                values = new List<TValue>();
                items.Add(key, values);
            }

            return values;
        }
    }

    public void Add(TKey key, TValue value)
    {
        this[key].Add(value);
    }
}
