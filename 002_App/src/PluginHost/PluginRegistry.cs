/*
 * Loads plugin classes from DLLs in a plugins folder, creates one instance of each and keeps them
 * in a list, then hands back the first plugin that accepts a given buffered file. It also holds a
 * current plugin that callers set and read. LoadPlugins must run first: until then the list is
 * null, and FindAcceptingPlugin would throw on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace PluginHost
{
    public class PluginRegistry
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PluginRegistry()
        {
        }

        private List<Domain.Entities.IPlugin> plugins;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Domain.Entities.IPlugin> GetPlugins() { return plugins; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetPlugins(List<Domain.Entities.IPlugin> value) { plugins = value; }

        Domain.Entities.IPlugin currentPlugin;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Domain.Entities.IPlugin GetCurrentPlugin() { return currentPlugin; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetCurrentPlugin(Domain.Entities.IPlugin plugin) {  currentPlugin = plugin; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadPlugins()
        {
            // Each call starts a fresh list, so reloading drops the earlier instances.
            SetPlugins(new List<Domain.Entities.IPlugin>());
            // The folder is the one beside the executable, whatever the current directory; a
            // missing folder throws.
            String[] files = Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "plugins"), @"*.dll");
            foreach (string file in files)
            {
                Assembly assembly = Assembly.LoadFile(file);
                foreach (Type type in assembly.GetExportedTypes()) 
                {
                    if (ImplementsInterface(type, typeof(Domain.Entities.IPlugin))) 
                    {
                        // CreateInstance needs a public parameterless constructor.
                        GetPlugins().Add(Activator.CreateInstance(type) as Domain.Entities.IPlugin);
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Domain.Entities.IPlugin FindAcceptingPlugin(FileBuffers.BufferedFile file) 
        {
            foreach (Domain.Entities.IPlugin plugin in GetPlugins()) 
            {
                // The first match in list order wins, and that order follows the file order
                // Directory.GetFiles returns.
                if (plugin.Accepts(file)) { return plugin; }
            }
            // Null means no plugin accepts the file.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        bool ImplementsInterface(Type type, Type interfaceType)
        {
            Type[] interfaces = type.GetInterfaces();
            // GetInterfaces also lists interfaces gained through base classes or other interfaces,
            // so indirect implementers match too.
            return interfaces.Contains(interfaceType);
        }

    }
}
