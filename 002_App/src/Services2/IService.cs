/*
 * Configurable, disposable service that starts against an IPrunable target and is halted with
 * Stop.
 */
namespace Services2
{
    using System;
    using Configuration3;
    using Maintenance.Contracts;

    public interface IService : IConfigurable, IDisposable
    {
        void Start(IPrunable target);

        void Stop();
    }
}
