namespace App.Injection.Targets
{
    using Syntax;

    /// <summary>
    /// Binding syntax for four services at once (IBindingRegistry.Bind&lt;T1, T2, T3, T4&gt;); the
    /// program binds no service this way.
    /// </summary>
    public interface IBindingTarget<T1, T2, T3, T4> : IBindingSyntax
    {
    }
}
