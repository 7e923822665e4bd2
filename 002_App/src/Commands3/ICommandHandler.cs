/*
 * Configurable, disposable handler that executes against an IDirectiveCollection.
 */
namespace Commands3
{
    using System;
    using Configuration3;
    using Directives;

    public interface ICommandHandler : IConfigurable, IDisposable
    {
        void Execute(IDirectiveCollection directives);
    }
}
