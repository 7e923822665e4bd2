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

   public static partial class ServiceLocator
    {
       static partial void BindMainWindow(BindingBuilder kernel)
        {
            kernel.Bind<MenuHost>().To<MainMenuPresenter>();
            kernel.Bind<IItemListPresenter>().To<ItemListPresenter>();
            kernel.Bind<ISelectionPresenter>().To<SelectionPresenter>();
            kernel.Bind<INameComparer>().To<PrefixNameComparer>();
            kernel.Bind<IMessageHandler>().To<ElementProcessor>();
            // ConverterBase gets two bindings, so a single Get of ConverterBase meets more than
            // one candidate.
            kernel.Bind<ConverterBase>().To<PageEntryMapper>();
            kernel.Bind<ConverterBase>().To<ContentEntryConverter>();
            kernel.Bind<EntityMappingPresenter>().ToSelf();
            kernel.Bind<IViewInitializer<IBrowserView, ContentListBase>>().To<InventoryBrowserForm>();
            kernel.Bind<EventDispatcher>().ToSelf();
            kernel.Bind<ListBrowserForm>().ToSelf().InSingletonScope();
            kernel.Bind<ObjectListForm>().ToSelf().InSingletonScope();
            kernel.Bind<GraphForm>().ToSelf().InSingletonScope();
            kernel.Bind<StyledTextForm>().ToSelf().InSingletonScope();
            kernel.Bind<DocumentPresenter>().ToSelf().InSingletonScope();
            // PageEditor comes from the singleton DocumentPresenter's Model.Maps and is cached
            // after the first request, so later changes to Maps are not picked up.
            kernel.Bind<PageEditor>().ToMethod(GetPageEditor).InSingletonScope();
        }

        private static PageEditor GetPageEditor(IContext
            context) => context.Kernel.Get<DocumentPresenter>().Model.Maps;
    }
}
