/*
 * Throws the inner exception of a wrapping exception after first writing that inner exception's
 * current stack trace into a non-public instance field of Exception, found by reflection under a
 * name taken from StringTable. The remaining members are single-call wrappers that cast their
 * Object arguments to Exception or FieldInfo.
 */
namespace ExceptionUtilities
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using Localization3;

    internal static class ExceptionExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RethrowPreservingStack(this Object item)
        {
            // item must be an Exception, and its InnerException is what gets thrown; a null inner
            // exception fails in GetStackTrace with NullReferenceException.
            var toThrow = (Exception)GetInnerException(item);

            var remoteStackTrace = typeof(Exception)
                .GetField(StringTable.GetFormatName(171440), BindingFlags.Instance |
                    BindingFlags.NonPublic);

            // The trace is read before the throw because a throw statement resets StackTrace to
            // the new throw point.
            SetFieldValue(remoteStackTrace, toThrow, GetStackTrace(toThrow));

            throw toThrow;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetInnerException(Object objA) =>
            ((Exception)objA).InnerException;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Type GetExceptionType(RuntimeTypeHandle objA) =>
            System.Type.GetTypeFromHandle(objA);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetStackTrace(Object objA) => ((Exception)objA).StackTrace;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFieldValue(Object objA, Object objB, Object objC)
        {
            ((FieldInfo)objA).SetValue(objB, objC);
        }
    }
}
