using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Extensions
{
    public static class AssemblyTypeExtensions
    {
        /// <summary>
        /// Returns the types that loaded even when some fail to load; the failed entries come back
        /// as null and are dropped.
        /// </summary>
        public static IEnumerable<Type> GetLoadableTypes(this object assembly)
        {
            try
            {
                // Mono lists a type whose base cannot load (the WPF docking forms) without throwing
                // here; such a type fails on its first member lookup and is dropped like the null
                // entries below.
                return ((Assembly)assembly).GetTypes().Where(IsLoadable);
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null).Where(IsLoadable);
            }
        }

        private static bool IsLoadable(Type type)
        {
            try
            {
                type.GetProperties();
                // A type holding a field of such a type (a compiler closure over a docking form)
                // fails only when it is laid out, as in a cast check.
                typeof(IDisposable).IsAssignableFrom(type);
                return true;
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }
    }
}
