namespace TypeProviders
{
    using System;
    using Services.Container;

    /// <summary>
    /// Creates the instances of a binding as T.
    /// </summary>
    public abstract class Provider<T> : TypeInfo
    {
        public Type Type => typeof(T);

        public object Create(IContext context) => CreateInstance(context);

        protected abstract T CreateInstance(IContext context);
    }
}
