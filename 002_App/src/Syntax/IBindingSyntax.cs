namespace Syntax
{
    /// <summary>
    /// Marks the binding syntax interfaces.
    /// </summary>
    public interface IBindingSyntax
    {
    }
}
