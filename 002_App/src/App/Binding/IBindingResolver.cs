namespace App.Binding
{
    using System;
    using System.Collections.Generic;
    using Configuration3;
    using Di.Configuration;
    using Services.Resolution;

    /// <summary>
    /// Asked by the kernel for bindings when a request has none; the bindings it returns are added
    /// to the kernel as implicit ones.
    /// </summary>
    public interface IBindingResolver : IConfigurable, IDisposable
    {
        IEnumerable<ServiceHolder> Resolve(TypeBindings<Type, ServiceHolder> bindings, ResolutionNode request);
    }
}
