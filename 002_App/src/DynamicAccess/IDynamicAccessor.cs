/*
 * Untyped access by member name: get or set a named member on a target, describe a value, and
 * compare two objects for equality.
 */
namespace DynamicAccess
{
    public interface IDynamicAccessor
    {
        object GetMember(object target, string name);

        string Describe(object target, object value);

        bool IsEqual(object left, object right);

        void SetMember(object target, string name, object value);
    }
}
