using System.Reflection;
using DynamicBinding;
using BindingErrors;
using System;
using System.Runtime.CompilerServices;

namespace DynamicBinding
{
/// <summary>
/// Reads or writes one public instance member, chosen by a fixed name, on any object by reflection.
/// The lookup result is cached per target type, so repeated use on objects of the same type skips
/// the search.
/// </summary>
public class MemberBinder
{
    /// <summary>
    /// Only stores the name. Member lookup waits until the first read or write, because the target
    /// type is not known before then.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public MemberBinder(string a)
    {
        memberName = a;
    }

    /// <summary>
    /// A null target yields null and does not throw. Otherwise the members are resolved for zero
    /// parameters and tried in a fixed order: property, parameterless method, field, then indexer
    /// keyed by the member name. Any failure in the reflective call is wrapped in a
    /// BindingException.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public object ReadMember(object a)
    {
        if ((a == null))
        {
            return null;
        }

        ResolveMembers(a, GetMemberName(), 0);
        try
        {
            if ((property != null))
            {
                return GetPropertyValue(property, a, null);
            }
            if ((method != null))
            {
                return InvokeMethod(method, a, null);
            }
            if ((field != null))
            {
                return GetFieldValue(field, a);
            }
            if ((indexer != null))
            {
                // The indexer fallback passes the member name as the key. For a name "Color", this
                // reads target["Color"].
                return GetPropertyValue(indexer, a, new object[] { GetMemberName() });
            }
        }
        catch (Exception ex)
        {
            throw new BindingException(this, a, ex);
        }

        // Reached when no candidate was resolved. This also surfaces as a BindingException, with a
        // MissingMethodException inside it.
        throw new BindingException(this, a, new MissingMethodException());
    }

    /// <summary>
    /// Mirrors ReadMember but resolves with one parameter, so a method only matches if it takes
    /// exactly one argument, and b is passed as that argument. It returns false instead of throwing
    /// for a null target or when nothing matches. A failing setter still throws a BindingException.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool TryWriteMember(object a, object b)
    {
        if ((a == null))
        {
            return false;
        }

        ResolveMembers(a, GetMemberName(), 1);
        try
        {
            if ((property != null))
            {
                SetPropertyValue(property, a, b, null);
                return true;
            }
            if ((method != null))
            {
                InvokeMethod(method, a, new object[] { b });
                return true;
            }
            if ((field != null))
            {
                SetFieldValue(field, a, b);
                return true;
            }
            if ((indexer != null))
            {
                SetPropertyValue(indexer, a, b, new object[] { GetMemberName() });
                return true;
            }
        }
        catch (Exception ex)
        {
            throw new BindingException(this, a, ex);
        }

        return false;
    }

    /// <summary>
    /// Fills at most one of property, field and method, and possibly indexer as well, for the given
    /// type, name and parameter count. The callers then test these fields in their own priority
    /// order.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    void ResolveMembers(object instance, string name, int parameterCount)
    {
        // This is a cache hit. Read and write use different parameter counts, so alternating
        // between them on the same type re-runs the search each time.
        if ((cachedType == instance.GetType()) && NamesEqual(cachedName, name) && (cachedParameterCount == parameterCount))
        {
            return;
        }

        cachedType = instance.GetType();
        cachedName = name;
        cachedParameterCount = parameterCount;
        // All four results are cleared before searching, so a member found for a previous type
        // cannot leak into this one.
        field = null;
        property = null;
        method = null;
        indexer = null;

        // A property whose name matches exactly returns at once. Fields and methods are never
        // examined in that case.
        PropertyInfo[] properties = instance.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
        for (int i = 0; (i < properties.Length); i++)
        {
            PropertyInfo candidate = properties[i];
            if (NamesEqual(ReadName(candidate), name))
            {
                property = candidate;
                return;
            }
            // An indexer candidate is a property whose name equals the string-table entry and
            // whose getter takes a string or object as its first parameter. Only the first such
            // property is kept.
            if ((indexer == null) && NamesEqual(ReadName(candidate), Localization3.StringTable.GetFormatName(181130)))
            {
                ParameterInfo[] parameters = ((ParameterInfo[])(GetParameterList(GetGetter(candidate))));
                if ((parameters.Length > 0))
                {
                    Type parameterType = GetParameterType(parameters[0]);
                    if ((parameterType == TypeOf(typeof(string).TypeHandle)) || (parameterType == TypeOf(typeof(object).TypeHandle)))
                    {
                        indexer = candidate;
                    }
                }
            }
        }

        // A field match returns early, but any indexer already found stays set. ReadMember checks
        // field before indexer, so the field takes precedence.
        FieldInfo[] fields = instance.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
        for (int i = 0; (i < fields.Length); i++)
        {
            if (NamesEqual(ReadName(fields[i]), name))
            {
                field = fields[i];
                return;
            }
        }

        MethodInfo[] methods = instance.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance);
        for (int i = 0; (i < methods.Length); i++)
        {
            if (NamesEqual(ReadName(methods[i]), name))
            {
                ParameterInfo[] parameters = ((ParameterInfo[])(GetParameterList(methods[i])));
                // Overloads are filtered by count only, not by parameter type. The first public
                // method with the right name and count wins.
                if ((parameters.Length == parameterCount))
                {
                    method = methods[i];
                    return;
                }
            }
        }
    }

    /// <summary>
    /// The name, type, count and member results are held as object or Type and cast by the helpers.
    /// All of this state is shared across calls and is not synchronized.
    /// </summary>
    readonly object memberName;
    System.Type cachedType;
    object cachedName;
    int cachedParameterCount;
    object field;
    object property;
    object method;
    object indexer;

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName()]
    public string GetMemberName()
    {
        return ((string)(memberName));
    }

    /// <summary>
    /// The index array c is null for ordinary properties and holds the key for the indexer.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetPropertyValue(object a, object b, object c)
    {
        return ((System.Reflection.PropertyInfo)(a)).GetValue(b, ((object[])(c)));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object InvokeMethod(object a, object b, object c)
    {
        return ((System.Reflection.MethodBase)(a)).Invoke(b, ((object[])(c)));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetFieldValue(object a, object b)
    {
        return ((System.Reflection.FieldInfo)(a)).GetValue(b);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetPropertyValue(object a, object b, object c, object d)
    {
        ((System.Reflection.PropertyInfo)(a)).SetValue(b, c, ((object[])(d)));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetFieldValue(object a, object b, object c)
    {
        ((System.Reflection.FieldInfo)(a)).SetValue(b, c);
    }

    /// <summary>
    /// This is case-sensitive ordinal string equality. Two nulls compare equal.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static System.Boolean NamesEqual(object a, object b)
    {
        return ((string)(a) == (string)(b));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object ReadName(object a)
    {
        return ((System.Reflection.MemberInfo)(a)).Name;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetGetter(object a)
    {
        return ((System.Reflection.PropertyInfo)(a)).GetGetMethod();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetParameterList(object a)
    {
        return ((System.Reflection.MethodBase)(a)).GetParameters();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static System.Type GetParameterType(object a)
    {
        return ((System.Reflection.ParameterInfo)(a)).ParameterType;
    }

    /// <summary>
    /// Turns a type handle into its Type. ResolveMembers uses this to compare parameter types
    /// against string and object.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static System.Type TypeOf(System.RuntimeTypeHandle a)
    {
        return Type.GetTypeFromHandle(a);
    }
}

}

namespace BindingErrors
{
public partial class BindingException : ApplicationException
{
    readonly object binder;
    readonly object argument;

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName()]
    public MemberBinder GetBinder()
    {
        // Casts the stored binder back to MemberBinder for callers inspecting the failure.
        return ((DynamicBinding.MemberBinder)(binder));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SpecialName()]
    public object GetArgument()
    {
        return argument;
    }
}

}
