/*
 * Covariant enumerable of Node2 items with an indexer that takes any object key and returns a
 * collection typed as Node2. Because T is out, an IKeyedCollection<Derived> can stand in for an
 * IKeyedCollection<Node2>.
 */
namespace Collections2
{
    using System.Collections;
    using System.Collections.Generic;
    using NodeTree2;

    public interface IKeyedCollection<out T> : IEnumerable<T>, IEnumerable where T : Node2
    {
        IKeyedCollection<Node2> this[object key] { get; }
    }
}
