/*
 * Internal non-generic IDictionary that also exposes the dictionary it wraps, typed as object.
 */
namespace DictionaryWrappers
{
    using System.Collections;

    internal interface IWrappedDictionary : IDictionary, ICollection, IEnumerable
    {
        object UnderlyingDictionary { get; }
    }
}
