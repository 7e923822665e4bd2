namespace AssistHost
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using Lifecycle;
    using Preloading;

    /// <summary>
    /// Holds the editor's assists (the bound ComponentHosts: renaming, autocompletion, groups).
    /// Each is started on the user's data folder when the manager is made (the autocompletion
    /// list is kept there); InvokeAssists calls their
    /// [Preload] methods with each parameter taken from the services (the presenter's map tree
    /// and dump file at that moment), ReleaseAll releases them.
    /// </summary>
    public class AssistManager
    {
        private readonly IServiceProvider services;
        private readonly List<ComponentHost> assists;

        public AssistManager(IServiceProvider services, IEnumerable<ComponentHost> assists)
        {
            this.services = services;
            this.assists = assists.ToList();
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + System.IO.Path.DirectorySeparatorChar;
            this.assists.ForEach(assist => assist.Init(folder));
        }

        /// <summary>
        /// Starts every assist again on the given folder (the editor presenter's data folder,
        /// each time its document node is set).
        /// </summary>
        public void PrepareStartupFolder(string folder)
        {
            assists.ForEach(assist => assist.Init(folder));
        }

        /// <summary>
        /// The first assist of that type, or null.
        /// </summary>
        public T GetAssist<T>()
        {
            return assists.OfType<T>().FirstOrDefault();
        }

        public void InvokeAssists()
        {
            foreach (ComponentHost assist in assists)
            {
                foreach (MethodInfo method in assist.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .Where(m => m.IsDefined(typeof(PreloadAttribute), true)))
                {
                    object[] arguments = method.GetParameters().Select(p => services.GetService(p.ParameterType)).ToArray();
                    method.Invoke(assist, arguments);
                }
            }
        }

        public void ReleaseAll()
        {
            assists.ForEach(assist => assist.Release());
        }
    }
}
