/*
 * Contravariant delegate that maps a T value to an object for a target Type; a
 * ResolveMapper<object> fits where a ResolveMapper<string> is expected.
 */
namespace Conversions
{
    using System;

    public delegate object ResolveMapper<in T>(Type t, T from);
}
