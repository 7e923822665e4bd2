/*
 * Disposable host with Init by name and Release, marked with AutoBind from
 * App.Injection.Attributes.
 */
namespace Lifecycle
{
    using System;
    using App.Injection.Attributes;

    [AutoBind]
    public interface ComponentHost : IDisposable
    {
        void Init(string name);

        void Release();
    }
}
