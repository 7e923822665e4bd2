namespace Injection
{
    using System;
    using Services.Container;

    /// <summary>
    /// A binding's scope callback returns the object its instances live as long as: none (a new
    /// instance for every request) or the kernel (one instance for the kernel's life).
    /// </summary>
    public static class StandardScopeCallbacks
    {
        public static readonly Func<IContext, object> Transient = context => null;

        public static readonly Func<IContext, object> Singleton = context => context.Kernel;
    }
}
