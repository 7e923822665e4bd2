/*
 * Contract for a configurable, disposable scanner that maps a sequence of file names to
 * AssemblyName results and takes a Predicate<Assembly> filter.
 */
namespace AssemblyLoading
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using Configuration3;

    public interface IAssemblyScanner : IConfigurable, IDisposable
    {
        IEnumerable<AssemblyName> GetAssemblyNames(IEnumerable<string> filenames, Predicate<Assembly> filter);
    }
}
