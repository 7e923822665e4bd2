namespace App.Injection2
{
   using System;
   using System.Collections.Generic;
   using System.IO;
   using System.Linq;
   using System.Reflection;
   using System.Windows.Forms;
   using App.Binding;
   using Resolution2;
   using App.Graphing;
   using Services.Container;
   using App.Injection.Attributes;
   using App.Injection.Defaults;
   using App.Injection.Kernels;
   using App.Injection.Resolution;
   using Conversion;
   using Extensions;
   using ListBrowser;
   using Localization3;
   using LoginFlow;
   using Mapping;
   using SollaBex;
   using Themes;

   public static partial class ServiceLocator
    {
       #region Fields

        /// <summary>
        /// The kernel is built on first access to Kernel or Resolve, and Lazy's default mode runs
        /// CreateKernel only once even with concurrent callers.
        /// </summary>
        private static readonly Lazy<IKernel> LazyKernel = new Lazy<IKernel>(CreateKernel);

        #endregion

       #region Properties

       public static IKernel Kernel => LazyKernel.Value;

        #endregion

       #region Public Methods

       public static T Resolve<T>() => Kernel.Get<T>();

        #endregion

       #region Methods

       private static IKernel CreateKernel()
        {
            BindingBuilder kernel = new BindingBuilder(new InjectionSettings(), new djXvSEIpNrv0KtXYUfG.IPlugin[0]);
            // The default binding resolver is removed before the custom one is added, so only the
            // custom resolver is registered.
            kernel.Components.RemoveAll<IBindingResolver>();
            kernel.Components.Add<IBindingResolver, ServiceResolver>();
            // GetFiles throws if the folder is missing, and it runs before the add-in condition is
            // checked.
            string[] files = Directory.GetFiles(Application.StartupPath + StringTable.GetFormatName(560),
                StringTable.GetFormatName(566));
            List<Assembly> assemblies = new List<Assembly>();
            assemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies());
            // Add-in files are loaded only when this class's own name matches the string-table
            // entry; otherwise only assemblies already in the AppDomain are scanned.
            if (typeof(ServiceLocator).Name == StringTable.GetFormatName(580))
            {
                for (int index = 0; index < files.Length; index++)
                {
                    string file = files[index];
                    try
                    {
                        // A file that fails to load is skipped so one bad add-in does not stop
                        // kernel creation, but only the three caught exception types are
                        // swallowed; any other exception escapes.
                        Assembly assembly = Assembly.LoadFile(file);
                        assemblies.Add(assembly);
                    }
                    catch (System.IO.FileLoadException)
                    {
                    }
                    catch (System.NotSupportedException)
                    {
                    }
                    catch (System.BadImageFormatException)
                    {
                    }
                }
            }

            // Distinct keeps a type that shows up through more than one assembly entry from being
            // bound twice to the same contract.
            List<Type> types = assemblies.SelectMany(GetAssemblyTypes).Distinct().ToList();
            foreach (Type contract in types.Where(IsAutoBoundInterface))
            {
                // Every concrete type assignable to a marked interface is bound, so an interface
                // with several implementations ends up with several bindings, and the interface
                // itself is excluded.
                IEnumerable<Type> implementations = types.Where(contract.IsAssignableFrom).Where(IsConcreteType);
                foreach (Type implementation in implementations)
                {
                    kernel.Bind(contract).To(implementation);
                }
            }

            BindMainWindow(kernel);
            kernel.Bind<StartupController>().ToSelf();
            kernel.Bind<AppConfiguration>().ToConstant(new AppConfiguration(System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), StringTable.GetFormatName(600),
                StringTable.GetFormatName(624))));
            return kernel;
        }

        private static IEnumerable<Type> GetAssemblyTypes(Assembly assembly) => AssemblyTypeExtensions
            .GetLoadableTypes(assembly);

        private static bool IsAutoBoundInterface(Type type) => type.IsInterface && type.GetCustomAttributes(true).OfType<AutoBindAttribute>()
            .Any();

        private static bool IsConcreteType(Type type) => !type.IsInterface && !type.IsAbstract;

        /// <summary>
        /// The main window's bindings, in ServiceLocator.2.cs, which is in the build once the
        /// classes they name compile; until then the kernel holds the start's bindings only.
        /// </summary>
        static partial void BindMainWindow(BindingBuilder kernel);

        #endregion
    }
}
