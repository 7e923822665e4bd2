/*
 * Resolves a dot-separated member path against an object. The path string is stored and split
 * lazily into MemberBinder steps on first use, and each step reads a member from the previous
 * step's result. GetValue and Resolve walk all steps and differ only in whether a BindingException
 * is caught; TryAssign walks all but the last step and writes through the last one. Setting a new
 * path clears the cached steps so the next access reparses it. Defining DEBUG here keeps the
 * Debug.WriteLine warnings compiled into this file.
 */
#define DEBUG

using System.Collections.Generic;
using System.Diagnostics;
using BindingErrors;
using DynamicBinding;
using Localization3;

namespace PathAccess
{
    public class PathResolver
    {
        /// <summary>
        /// Shared by all instances; GetValue reads it to choose what a binding failure returns.
        /// </summary>
        private static bool diagnosticsEnabled;
        private object _source;
        /// <summary>
        /// Cached binders built from the path; null means the path has not been parsed yet.
        /// </summary>
        private IList<MemberBinder> parts;

        public PathResolver()
        {
        }

        public PathResolver(string path)
        {
            SetPath(path);
        }

        /// <summary>
        /// Builds a one-off resolver for the path and assigns through it, turning binding failures
        /// into false instead of letting them propagate.
        /// </summary>
        public static bool TryInvoke(object source, object path, object value)
        {
            bool result;

            try
            {
                var resolver = new PathResolver((string)path);
                result = resolver.TryAssign(source, value);
            }
            catch (BindingException)
            {
                result = false;
            }

            return result;
        }

        public static bool GetDiagnosticsEnabled()
        {
            return diagnosticsEnabled;
        }

        public static void SetDiagnosticsEnabled(bool value)
        {
            diagnosticsEnabled = value;
        }

        public string GetPath()
        {
            return (string)_source;
        }

        public void SetPath(string path)
        {
            _source = path;
            // Drops the cached binders so Parts reparses the new path on its next access.
            parts = null;
        }

        public object GetValue(object temp)
        {
            object result;
            if (Parts.Count == 0)
            {
                result = null;
            }
            else
            {
                try
                {
                    result = PathEvaluation(temp, Parts);
                }
                catch (BindingException ex)
                {
                    // With the flag set a failure yields null; otherwise the result is formatted
                    // text naming the failing member and the argument's type.
                    result = GetDiagnosticsEnabled()
                        ? null
                        : string.Format((string)StringTable.GetFormatName(180806), ((MemberBinder)ex.GetBinder()).GetMemberName(), ex.GetArgument().GetType());
                }
            }

            return result;
        }

        /// <summary>
        /// Same walk as GetValue, but a BindingException reaches the caller.
        /// </summary>
        public object Resolve(object temp)
        {
            object result;
            if (Parts.Count == 0)
            {
                result = null;
            }
            else
            {
                result = PathEvaluation(temp, Parts);
            }

            return result;
        }

        /// <summary>
        /// Returns true only when the last binder reports a successful write; an empty path or a
        /// null intermediate result gives false. For "a.b.c", this reads a and then b from temp,
        /// and writes c on that object.
        /// </summary>
        public bool TryAssign(object temp, object value)
        {
            var result = false;
            if (Parts.Count != 0)
            {
                var lastPart = Parts[Parts.Count - 1];

                if (Parts.Count > 1)
                {
                    // Works on a copy so the cached Parts list keeps its last binder.
                    var partsList = new List<MemberBinder>(Parts);
                    partsList.RemoveAt(partsList.Count - 1);

                    try
                    {
                        temp = PathEvaluation(temp, partsList);
                    }
                    catch (BindingException ex)
                    {
                        LogWarning(ex);
                        return false;
                    }
                }

                // A null anywhere in the prefix walk ends it with null, which leaves no target to
                // write to.
                if (temp != null)
                {
                    try
                    {
                        result = lastPart.TryWriteMember(temp, value);
                    }
                    catch (BindingException ex)
                    {
                        LogWarning(ex);
                        result = false;
                    }
                }
            }

            return result;
        }

        #region Helpers

        IList<MemberBinder> Parts
        {
            get
            {
                if (parts == null)
                {
                    parts = Analysis(GetPath());
                }

                return parts;
            }
        }

        /// <summary>
        /// A null or empty path yields no binders. Otherwise each dot-separated segment is trimmed,
        /// so " a . b " gives binders for a and b, and the empty segment in "a..b" is kept as an
        /// empty name.
        /// </summary>
        IList<MemberBinder> Analysis(string path)
        {
            var partsList = new List<MemberBinder>();
            if (!string.IsNullOrEmpty(path))
            {
                var strs = path.Split(new[] {'.'});

                foreach (var t in strs)
                {
                    partsList.Add(new MemberBinder(t.Trim()));
                }
            }

            return partsList;
        }


        /// <summary>
        /// Stops at the first null result and returns null; otherwise returns the last member read.
        /// An empty list returns temp unchanged.
        /// </summary>
        object PathEvaluation(object temp, IList<MemberBinder> parts)
        {
            foreach (var part in parts)
            {
                if (temp == null)
                {
                    break;
                }
                else
                {
                    temp = part.ReadMember(temp);
                }
            }

            return temp;
        }

        /// <summary>
        /// Writes four debug lines: a header, the failing member name, the argument with its type,
        /// and the inner exception.
        /// </summary>
        void LogWarning(BindingException ex)
        {
            Debug.WriteLine((string)StringTable.GetFormatName(180948));
            Debug.WriteLine(string.Format((string)StringTable.GetFormatName(180982), ((MemberBinder)ex.GetBinder()).GetMemberName()));
            Debug.WriteLine(string.Format((string)StringTable.GetFormatName(181028), ex.GetArgument(), ex.GetArgument().GetType()));
            Debug.WriteLine(string.Format((string)StringTable.GetFormatName(181082), ex.InnerException));
        }

        #endregion
    }
}
