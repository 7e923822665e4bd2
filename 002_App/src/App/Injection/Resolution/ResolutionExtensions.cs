namespace App.Injection.Resolution
{
    using System.Collections.Generic;
    using System.Linq;
    using Di.Resolution;

    public static class ResolutionExtensions
    {
        /// <summary>
        /// The one instance bound to T; fails when T has no binding or more than one.
        /// </summary>
        public static T Get<T>(this IDependencyResolver root, params IMetadataAttribute[] parameters)
        {
            return (T)root.Resolve(root.CreateRequest(typeof(T), null, parameters, false, true)).Single();
        }

        /// <summary>
        /// An instance of every binding of T, none when T has no binding.
        /// </summary>
        public static IEnumerable<T> GetAll<T>(this IDependencyResolver root, params IMetadataAttribute[] parameters)
        {
            return root.Resolve(root.CreateRequest(typeof(T), null, parameters, true, false)).Cast<T>();
        }
    }
}
