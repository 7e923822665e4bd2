/*
 * Host that exposes a get-only PageNavigator through its Map property.
 */
namespace MapAccess
{
    using App.Graphing.Data;

    public interface DialogHost
    {
        PageNavigator Map { get; }
    }
}
