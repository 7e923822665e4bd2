namespace TypeProviders
{
    using System;
    using Services.Container;

    /// <summary>
    /// Creates an instance by calling a method with the activation context (ToMethod, ToConstant).
    /// </summary>
    public class CallbackProvider<T> : Provider<T>
    {
        private readonly Func<IContext, T> method;

        public CallbackProvider(Func<IContext, T> method)
        {
            this.method = method;
        }

        protected override T CreateInstance(IContext context) => method(context);
    }
}
