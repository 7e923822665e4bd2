/*
 * Gets or sets one untyped value on a target object.
 */
namespace PropertyAccess
{
    public interface IPropertyAccessor
    {
        void SetValue(object target, object value);

        object GetValue(object target);
    }
}
