/*
 * Builds one shared dependency-injection kernel on first use and resolves instances from it.
 * Construction replaces the binding resolver with ServiceResolver, gathers types from the loaded
 * assemblies and, under one condition, from assembly files on disk. It binds every interface
 * marked with AutoBindAttribute to each concrete type assignable to it, then adds explicit
 * bindings. Callers go through Resolve or Kernel, and the first access runs CreateKernel.
 */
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
   using App.Comparison;
   using global::Text.Comparison;
   using App.Converters;
   using global::Values.Lookup;
   using App.Graphing;
   using Services.Container;
   using App.Injection.Attributes;
   using App.Injection.Defaults;
   using App.Injection.Kernels;
   using App.Injection.Resolution;
   using App.Inventory.Ui;
   using global::Values.Store;
   using App.Pages;
   using App.Presentation;
   using global::Menus.Contracts;
   using App.Presentation.Items;
   using App.Presentation.Items.Contracts;
   using App.Presentation.Menu;
   using App.Presentation.Selection;
   using App.Presentation.Selection.Contracts;
   using global::Browsing;
   using Conversion;
   using Dispatching;
   using DocumentViewer;
   using Extensions;
   using ListBrowser;
   using Localization3;
   using LoginFlow;
   using Mapping;
   using Models;
   using ObjectListForms;
   using EntityMapping;
   using SollaBex;
   using Processing;
   using Themes;

   public static class ServiceLocator
    {
       #region Fields

        /// <summary>
        /// With only a factory given, Lazy runs CreateKernel at most once even on concurrent first
        /// access; an exception it throws is cached and rethrown on later accesses.
        /// </summary>
        private static readonly Lazy<IKernel> LazyKernel = new Lazy<IKernel>(CreateKernel);

        #endregion

       #region Properties

       public static IKernel Kernel => LazyKernel.Value;

        #endregion

       #region Public Methods

       /// <summary>
       /// The first call anywhere triggers the full kernel build, including the assembly scan.
       /// </summary>
       public static T Resolve<T>() => Kernel.Get<T>();

        #endregion

       #region Methods

       private static IKernel CreateKernel()
        {
            BindingBuilder kernel = new BindingBuilder(new InjectionSettings(), new InjectionModules.IPlugin[0]);
            // Removing the registered resolvers first leaves ServiceResolver as the one added
            // here.
            kernel.Components.RemoveAll<IBindingResolver>();
            kernel.Components.Add<IBindingResolver, ServiceResolver>();
            // The file list is read before the check below, so a missing directory throws even
            // when no file would be loaded.
            string[] files = Directory.GetFiles(Application.StartupPath + StringTable.GetFormatName(560),
                StringTable.GetFormatName(566));
            List<Assembly> assemblies = new List<Assembly>();
            assemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies());
            // Plugin files are loaded only when this type's name equals the table entry; otherwise
            // only assemblies already in the app domain are scanned.
            if (typeof(ServiceLocator).Name == StringTable.GetFormatName(580))
            {
                for (int index = 0; index < files.Length; index++)
                {
                    string file = files[index];
                    // Files that cannot be loaded are skipped silently; any other exception ends
                    // kernel creation.
                    try
                    {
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

            // Distinct drops repeated types when the same assembly appears in the list twice.
            List<Type> types = assemblies.SelectMany(GetAssemblyTypes).Distinct().ToList();
            foreach (Type contract in types.Where(IsAutoBoundInterface))
            {
                // Each match gets its own binding: an AutoBind interface with implementers A and B
                // yields two bindings, to A and to B.
                IEnumerable<Type> implementations = types.Where(contract.IsAssignableFrom).Where(IsConcreteType);
                foreach (Type implementation in implementations)
                {
                    kernel.Bind(contract).To(implementation);
                }
            }

            kernel.Bind<MenuHost>().To<MainMenuPresenter>();
            kernel.Bind<IItemListPresenter>().To<ItemListPresenter>();
            kernel.Bind<ISelectionPresenter>().To<SelectionPresenter>();
            kernel.Bind<INameComparer>().To<PrefixNameComparer>();
            kernel.Bind<IMessageHandler>().To<ElementProcessor>();
            // ConverterBase gets two bindings, so resolving all of them returns both converters.
            kernel.Bind<ConverterBase>().To<PageEntryMapper>();
            kernel.Bind<ConverterBase>().To<ContentEntryConverter>();
            kernel.Bind<EntityMappingPresenter>().ToSelf();
            kernel.Bind<IViewInitializer<IBrowserView, ContentListBase>>().To<InventoryBrowserForm>();
            kernel.Bind<EventDispatcher>().ToSelf();
            // Singleton scope keeps one instance of each form per kernel.
            kernel.Bind<ListBrowserForm>().ToSelf().InSingletonScope();
            kernel.Bind<ObjectListForm>().ToSelf().InSingletonScope();
            kernel.Bind<GraphForm>().ToSelf().InSingletonScope();
            kernel.Bind<StyledTextForm>().ToSelf().InSingletonScope();
            kernel.Bind<DocumentPresenter>().ToSelf().InSingletonScope();
            kernel.Bind<StartupController>().ToSelf();
            // The configuration is built once, during kernel creation, and every resolve returns
            // that same object.
            kernel.Bind<AppConfiguration>().ToConstant(new AppConfiguration(System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), StringTable.GetFormatName(600),
                StringTable.GetFormatName(624))));
            // Singleton scope caches the first editor returned, so later changes to Model.Maps are
            // not picked up.
            kernel.Bind<PageEditor>().ToMethod(GetPageEditor).InSingletonScope();
            return kernel;
        }

        private static IEnumerable<Type> GetAssemblyTypes(Assembly assembly) => AssemblyTypeExtensions
            .GetLoadableTypes(assembly);

        private static bool IsAutoBoundInterface(Type type) => type.IsInterface && type.GetCustomAttributes(true).OfType<AutoBindAttribute>()
            .Any();

        /// <summary>
        /// Abstract classes and interfaces are excluded; open generic classes still pass.
        /// </summary>
        private static bool IsConcreteType(Type type) => !type.IsInterface && !type.IsAbstract;

        /// <summary>
        /// Resolving through the context's kernel returns the shared DocumentPresenter singleton.
        /// </summary>
        private static PageEditor GetPageEditor(IContext
            context) => context.Kernel.Get<DocumentPresenter>().Model.Maps;

        #endregion
    }
}
