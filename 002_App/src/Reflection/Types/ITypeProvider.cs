namespace Reflection.Types
{
    public interface ITypeProvider
    {
        System.Collections.Generic.IEnumerable<System.Type> GetTypes();
    }
}
