/*
 * Hides itself and a redeclared GetType from IntelliSense; object.GetType already implements that
 * member.
 */
namespace Hiding
{
    using System;
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IHideFromEditor
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        Type GetType();
    }
}
