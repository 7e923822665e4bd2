/*
 * Builds readable text that describes dependency-resolution state: a chain of resolution nodes, a
 * single service lookup, one node, an injected member and a type name. FormatTree walks from a
 * node up through its owners and calls FormatNode for each level. FormatNode calls FormatMember
 * when the node went through a member. Every piece of text names its types through
 * TypeDisplayName. Most patterns are looked up from Localization3.StringTable by numeric key, and
 * inputs arrive as object and are cast to concrete types, so a wrong type throws
 * InvalidCastException.
 */
using System;
using System.IO;
using System.Reflection;
using Data.Binding;
using Di.Configuration;
using Services.Binding;
using Services.Container;
using Services.Resolution;

namespace TypeFormatting
{
    public static class ObjectFormatter
    {
        //
        // Pretty prints a resolution node and each of its owners
        //
        public static string FormatTree(this object constraint)
        {
            string str;
            using (var tw = new StringWriter())
            {
                // A null input skips the loop and yields an empty string. Each owner must also be
                // a ResolutionNode, or the cast at the end of that step throws.
                var current = (ResolutionNode)constraint;
                while (current != null)
                {
                    // Depth is shown one-based, so a node with Depth 0 prints as "1: ...". Lines
                    // run from the given node toward the root, one line per level.
                    tw.WriteLine("{0}: {1}", current.Depth + 1, current.FormatNode());
                    current = (ResolutionNode)current.GetOwner();
                }

                str = tw.ToString();
            }

            return str;
        }

        //
        // Pretty prints a service lookup and the type it resolved to
        //
        public static string FormatService(this object metaInfo, object context)
        {
            string str;
            using (var tw = new StringWriter())
            {
                // metaInfo is cast here to TraceSource and below to ServiceHolder, so the same
                // object must be both types.
                var source = (TraceSource)metaInfo;
                // The owner check and the collection check each add an optional prefix before the
                // main text, in this order.
                if (source.GetOwner() != null)
                {
                    tw.Write(Localization3.StringTable.GetFormatName(170404));
                }

                if (source.IsCollection())
                {
                    tw.Write(Localization3.StringTable.GetFormatName(170432));
                }

                // Resolve runs for every step, even for steps whose text never reads typeInfo.
                var typeInfo = (TypeInfo)source.Resolve((IContext)context);
                switch (source.GetFormatStep())
                {
                    case FormatStep.Default:
                        tw.Write(Localization3.StringTable.GetFormatName(170454),
                            ((ServiceHolder)metaInfo).Service.TypeDisplayName());
                        break;
                    case FormatStep.Typed:
                        tw.Write(Localization3.StringTable.GetFormatName(170496),
                            ((ServiceHolder)metaInfo).Service.TypeDisplayName(),
                            typeInfo.Type.TypeDisplayName());
                        break;
                    // TypedInstance adds a third name: the runtime type of the resolved TypeInfo
                    // object itself, next to the Type it carries.
                    case FormatStep.TypedInstance:
                        tw.Write(Localization3.StringTable.GetFormatName(170546),
                            ((ServiceHolder)metaInfo).Service.TypeDisplayName(),
                            typeInfo.Type.TypeDisplayName(),
                            typeInfo.GetType().TypeDisplayName());
                        break;
                    case FormatStep.Unresolved:
                        tw.Write(Localization3.StringTable.GetFormatName(170634),
                            ((ServiceHolder)metaInfo).Service.TypeDisplayName());
                        break;
                    case FormatStep.Recursive:
                        tw.Write(Localization3.StringTable.GetFormatName(170690),
                            ((ServiceHolder)metaInfo).Service.TypeDisplayName());
                        break;
                    // Any FormatStep value outside the five handled cases throws.
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                str = tw.ToString();
            }

            return str;
        }

        //
        // Pretty prints a single resolution node, with the member it went through if any
        //
        public static string FormatNode(this object node)
        {
            string str;
            using (var tw = new StringWriter())
            {
                var resolutionNode = (ResolutionNode)node;
                // The member text comes from FormatMember, so a member kind that FormatMember
                // rejects makes this method throw as well.
                if (resolutionNode.GetMember() != null)
                {
                    tw.Write(Localization3.StringTable.GetFormatName(170796),
                        resolutionNode.Service.TypeDisplayName(),
                        resolutionNode.GetMember().FormatMember());
                }
                else
                {
                    tw.Write(Localization3.StringTable.GetFormatName(170762),
                        resolutionNode.Service.TypeDisplayName());
                }

                str = tw.ToString();
            }

            return str;
        }

        /// <summary>
        /// Gets a formatted description of the specified member entry.
        /// </summary>
        /// <param name="macInfo">Member entry to describe</param>
        /// <returns>A string description of the member</returns>
        public static string FormatMember(this object macInfo)
        {
            string str;
            using (var tw = new StringWriter())
            {
                var entry = (MemberEntry)macInfo;
                // entry.Member is cast to MemberInfo, so a value that is not a reflection member
                // throws here.
                MemberInfo mem = (MemberInfo)entry.Member;
                MemberTypes type = mem.MemberType;
                // Only constructors, methods and properties are handled; fields, events and other
                // member kinds throw in the default case.
                switch (type)
                {
                    case MemberTypes.Constructor:
                        // Constructor text shows entry.Name alone, while method text pairs
                        // entry.Name with the reflected method name.
                        tw.Write("Invoke constructor ({0})", entry.Name);
                        break;
                    case MemberTypes.Method:
                        tw.Write("Invoke method ({0}.{1})", entry.Name, mem.Name);
                        break;
                    case MemberTypes.Property:
                        tw.Write(Localization3.StringTable.GetFormatName(170990), entry.Name);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // Every handled case gets the same suffix, which names the type the member was
                // reflected from.
                tw.Write(Localization3.StringTable.GetFormatName(171018), mem.ReflectedType.TypeDisplayName());
                str = tw.ToString();
            }

            return str;
        }

        /// <summary>
        /// Gets a cleaned representation of a type's name.
        /// </summary>
        /// <param name="type">The type that we should clean name up.</param>
        /// <returns>The cleaned up name of the type</returns>
        public static string TypeDisplayName(this Type type)
        {
            var cleanedName = new System.Text.StringBuilder();

            //
            // If it's a generic type strip off the `x and 
            // append a type name based on the arguments
            //
            if (type.IsGenericType)
            {
                //
                // Append the cleaned name of the generic type
                //
                int tickIndex = type.Name.LastIndexOf('`');
                // For example, Dictionary`2 keeps "Dictionary". A name with no backtick is kept
                // whole.
                cleanedName.Append(tickIndex < 0 ? type.Name : type.Name.Substring(0, tickIndex));

                //
                // Get the generic types, and iterate through them
                // appending the cleaned type name of each generic argument
                //
                Type[] genericTypes = type.GetGenericArguments();
                int index = 0;
                cleanedName.Append("[");
                // Each argument is named by a recursive call, so List<List<int>> becomes
                // List[List[int]].
                while (index < genericTypes.Length)
                {
                    Type arg = genericTypes[index];
                    cleanedName.Append(arg.TypeDisplayName());

                    index++;
                    cleanedName.Append(", ");
                }

                // Every argument leaves a trailing ", ", and this call drops the last one, so
                // Dictionary<string, int> ends as Dictionary[string, int]. A generic type always
                // reports at least one argument, so there is always a separator to cut.
                cleanedName.Remove(cleanedName.Length - 2, 2);
                cleanedName.Append("]");
            }
            else
            {
                // Type.GetTypeCode reports an enum by its underlying type, so an enum backed by
                // int prints as int.
                TypeCode typeCode = Type.GetTypeCode(type);
                switch (typeCode)
                {
                    case TypeCode.Boolean:
                        return "bool";
                    case TypeCode.Char:
                        return "char";
                    case TypeCode.SByte:
                        return "sbyte";
                    case TypeCode.Byte:
                        return "byte";
                    case TypeCode.Int16:
                        return "short";
                    case TypeCode.UInt16:
                        return "ushort";
                    case TypeCode.Int32:
                        return "int";
                    case TypeCode.UInt32:
                        return "uint";
                    case TypeCode.Int64:
                        return "long";
                    case TypeCode.UInt64:
                        return "ulong";
                    case TypeCode.Single:
                        return "float";
                    case TypeCode.Double:
                        return "double";
                    case TypeCode.Decimal:
                        return "decimal";
                    case TypeCode.DateTime:
                        return "DateTime";
                    case TypeCode.String:
                        return "string";
                    case TypeCode.Object:
                    // Classes, arrays, structs without a built-in code and codes not listed above
                    // all print by the plain reflection Name, without a namespace.
                    default:
                        return type.Name;
                }
            }

            return cleanedName.ToString();
        }

        // ResolutionNode and TraceSource members under the names this formatter reads them by.
        internal static object GetOwner(this ResolutionNode node) => node.Parent();

        /// <summary>
        /// Injection() gives the member the node was reached through; a null result makes
        /// FormatNode use its pattern without a member.
        /// </summary>
        internal static MemberEntry GetMember(this ResolutionNode node) => node.Injection();

        /// <summary>
        /// A non-null Filter triggers the first optional prefix in FormatService.
        /// </summary>
        internal static object GetOwner(this TraceSource binding) => binding.Filter;

        /// <summary>
        /// IsEnabled drives the second optional prefix in FormatService.
        /// </summary>
        internal static bool IsCollection(this TraceSource binding) => binding.IsEnabled;

        /// <summary>
        /// Descriptor selects the pattern in FormatService's switch.
        /// </summary>
        internal static FormatStep GetFormatStep(this TraceSource binding) => binding.Descriptor;
    }
}
