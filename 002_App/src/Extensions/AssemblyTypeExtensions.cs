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
                return ((Assembly)assembly).GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }
    }
}
