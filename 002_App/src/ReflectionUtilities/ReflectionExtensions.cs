/*
 * Reflection helpers for attribute checks on members, in which a property check also walks up
 * through the properties it overrides. HasAttribute sends a PropertyInfo to
 * IsDefinedOnPropertyOrBase, which tests the property and, when the attribute allows inheritance,
 * calls FindBaseProperty repeatedly. FindBaseProperty passes the property's getter or setter to a
 * method resolved once from a type in the MethodInfo assembly and cached in _baseMethodLookup. It
 * then matches a property with the same name, type and index parameters on the declaring type of
 * the returned method. Most internal members are single-call wrappers that cast Object arguments.
 */
namespace ReflectionUtilities
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using Localization3;

    public static class ReflectionExtensions
    {
        const BindingFlags PublicInstanceFlags = BindingFlags.Public | BindingFlags.Instance;
        /// <summary>
        /// Used both as the lookup flags for the cached method and as the invocation flags passed
        /// to it.
        /// </summary>
        const BindingFlags PublicNonPublicInstanceFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// Kept as Object and null until BaseMethodLookup first resolves it.
        /// </summary>
        private static Object _baseMethodLookup;

        static MethodInfo BaseMethodLookup
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // If GetMethod finds nothing the field stays null, so the search runs again on the
                // next read.
                if (AreSameMethod(_baseMethodLookup, null))
                {
                    var lookupType = GetTypeFromAssembly(typeof(MethodInfo).Assembly,
                        StringTable.GetFormatName(171324));

                    _baseMethodLookup = lookupType.GetMethod(StringTable.GetFormatName(171398),
                        PublicNonPublicInstanceFlags);
                }

                return (MethodInfo)_baseMethodLookup;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Boolean HasAttribute<T>(this Object item) =>
            HasAttribute(item, typeof(T));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Boolean HasAttribute(this Object item, Type attributeType)
        {
            // Only properties get the hand-written base walk; any other member goes straight to
            // MemberInfo.IsDefined with inherit set to true.
            var property = item as PropertyInfo;

            if (IsDifferentProperty(property, null))
                return IsDefinedInHierarchy(property, attributeType, true);

            return IsMemberDefined(item, attributeType, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PropertyInfo FindMatchingProperty(this Object item, Object property, BindingFlags bindingAttr)
        {
            var declaringType = GetDeclaringType(item);
            var propertyName = GetMemberName(property);
            var bindingFlags = bindingAttr;
            var propertyType = GetPropertyType(property);
            var indexParameters = GetIndexParameters2(property);

            // For a non-indexed property this array is empty, which GetProperty treats as asking
            // for a property with no index parameters.
            var parameterTypes = ((IEnumerable<ParameterInfo>)indexParameters)
                .Select(it => GetParameterTypeOf(it))
                .ToArray();

            return declaringType.GetProperty((String)propertyName, bindingFlags, null,
                propertyType, parameterTypes, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Boolean HasPrivateAccessor(this Object item)
        {
            var getter = (MethodInfo)GetGetMethod2(item, true);
            var setter = (MethodInfo)GetSetMethod2(item, true);

            if (!AreSameMethod(getter, null) && !IsPrivateMethod(getter))
                return false;

            if (!AreSameMethod(setter, null))
                return IsPrivateMethod(setter);

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Object[] GetAttributes(this Object item, Type attributeType, Boolean inherit) =>
            (Object[])GetCustomAttributesOf(item, attributeType, inherit);

        [MethodImpl(MethodImplOptions.NoInlining)]
        static PropertyInfo FindBaseProperty(Object item)
        {
            var accessor = GetGetMethod2(item, true);

            if (accessor == null)
                accessor = GetSetMethod2(item, true);

            var method = (MethodInfo)accessor;

            if (!IsNotSameMethod(method, null))
                return null;

            // The accessor is the target instance of the cached reflected method, and the
            // declaring type of the MethodInfo it returns is where the matching property is
            // sought.
            method = (MethodInfo)CallCachedMethod(method, PublicNonPublicInstanceFlags);

            if (!IsNotSameMethod(method, null))
                return null;

            return (PropertyInfo)FindPropertyByName(method, item, PublicNonPublicInstanceFlags);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static MethodInfo InvokeBaseMethodLookup(this Object item, BindingFlags bindingAttr)
        {
            if (AreSameMethod(GetCachedMethod(), null))
                return null;

            return (MethodInfo)InvokeBase(GetCachedMethod(), item, bindingAttr, null, null,
                GetInvariantCulture());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static Boolean IsDefinedOnPropertyOrBase(Object item, Type attributeType, Boolean inherit)
        {
            if (IsMemberDefined(item, attributeType, inherit))
                return true;

            if (!inherit)
                return false;

            if (!IsInherited(GetAttributeUsageOf(attributeType)))
                return false;

            var property = (PropertyInfo)GetBaseProperty(item);

            while (IsDifferentProperty(property, null))
            {
                if (IsMemberDefined(property, attributeType, false))
                    return true;

                property = (PropertyInfo)GetBaseProperty(property);
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static AttributeUsageAttribute GetAttributeUsage(Type item)
        {
            // With inherit true, an attribute class without its own AttributeUsage picks one up
            // from a base attribute class; an empty result makes index 0 throw
            // IndexOutOfRangeException.
            var attributes = (Object[])GetMemberAttributes(item, typeof(AttributeUsageAttribute), true);

            return (AttributeUsageAttribute)attributes[0];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Boolean AreSameMethod(Object objA, Object objB) =>
            (MethodInfo)objA == (MethodInfo)objB;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Type GetTypeFromHandle(RuntimeTypeHandle objA) =>
            Type.GetTypeFromHandle(objA);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Type GetTypeFromAssembly(Object objA, Object objB) =>
            ((Assembly)objA).GetType((String)objB);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Boolean IsDifferentProperty(Object objA, Object objB) =>
            (PropertyInfo)objA != (PropertyInfo)objB;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Boolean IsDefinedInHierarchy(Object objA, Type objB, Boolean objC) =>
            IsDefinedOnPropertyOrBase(objA, objB, objC);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Boolean IsMemberDefined(Object objA, Type objB, Boolean objC)
        {
            // For a PropertyInfo this does not consult overridden base properties, which is why
            // IsDefinedOnPropertyOrBase walks them itself.
            return ((MemberInfo)objA).IsDefined(objB, objC);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Type GetDeclaringType(Object objA) => ((MemberInfo)objA)
            .DeclaringType;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetMemberName(Object objA) => ((MemberInfo)objA).Name;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Type GetPropertyType(Object objA) => ((PropertyInfo)objA).
            PropertyType;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetIndexParameters2(Object objA) => ((PropertyInfo)objA)
            .GetIndexParameters();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetGetMethod2(Object objA, Boolean objB) =>
            ((PropertyInfo)objA).GetGetMethod(objB);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetSetMethod2(Object objA, Boolean objB) =>
            ((PropertyInfo)objA).GetSetMethod(objB);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Boolean IsPrivateMethod(Object objA) => ((MethodBase)objA).IsPrivate;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetCustomAttributesOf(Object objA, Type objB, Boolean objC)
        {
            return Attribute.GetCustomAttributes((MemberInfo)objA, objB, objC);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Boolean IsNotSameMethod(Object objA, Object objB) =>
            (MethodInfo)objA != (MethodInfo)objB;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object CallCachedMethod(Object objA, BindingFlags objB) =>
            InvokeBaseMethodLookup(objA, objB);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object FindPropertyByName(Object objA, Object objB, BindingFlags objC) =>
            FindMatchingProperty(objA, objB, objC);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetCachedMethod() => BaseMethodLookup;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetInvariantCulture() => CultureInfo.InvariantCulture;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object InvokeBase(Object objA, Object objB, BindingFlags objC, Object objD,
            Object objE, Object objF)
        {
            // A null Binder selects the default binder, and the null arguments array suits a
            // parameterless method.
            return ((MethodBase)objA).Invoke(objB, objC, (Binder)objD, (Object[])objE,
                (CultureInfo)objF);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetAttributeUsageOf(Type objA) => GetAttributeUsage(objA);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Boolean IsInherited(Object objA) =>
            ((AttributeUsageAttribute)objA).Inherited;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetBaseProperty(Object objA) => FindBaseProperty(objA);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetMemberAttributes(Object objA, Type objB, Boolean objC)
        {
            return ((MemberInfo)objA).GetCustomAttributes(objB, objC);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Int32 GetListCount(Object objA) => ((List<Object>)objA).Count;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object CreateArray(Type objA, Int32 objB)
        {
            // Creates a one-dimensional, zero-based array of element type objA with length objB; a
            // negative length throws.
            return Array.CreateInstance(objA, objB);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object ToObjectArray(Object objA) => ((List<Object>)objA).ToArray();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CopyArray(Object objA, Object objB, Int32 objC)
        {
            // Copies the first objC elements from index zero; it throws if either array is shorter
            // than objC or the element types do not fit.
            Array.Copy((Array)objA, (Array)objB, objC);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Type GetParameterTypeOf(Object objA) =>
            ((ParameterInfo)objA).ParameterType;
    }
}
