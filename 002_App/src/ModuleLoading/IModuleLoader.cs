/*
 * Configurable, disposable loader that loads modules from a sequence of string patterns.
 */
namespace ModuleLoading
{
    using System;
    using System.Collections.Generic;
    using Configuration3;

    public interface IModuleLoader : IConfigurable, IDisposable
    {
        void LoadModules(IEnumerable<string> patterns);
    }
}
