/*
 * Internal delegate that calls on a typed target with a params array, so arguments can be passed
 * inline or as one object[].
 */
namespace Invocation
{
    internal delegate TResult CallSiteDelegate<T, TResult>(T target, params object[] args);
}
