/*
 * Builds a list of entries for the nodes of the presenter's current document, with duplicates
 * removed, and shows it in a browser view. When a node is chosen, it hides the list and dispatches
 * that node. The constructor creates a change-notifying view model and passes it, along with the
 * presenter itself, to the view initializer. Show fills that model, and the view calls back
 * through Visit, which routes to OnEntityChosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using App.Presentation;
using Content;
using DocumentViewer;
using Models;
using PropertyProxies;
using Browsing;
using Dispatching;
using Values.Lookup;

namespace EntityMapping
{
    public class EntityMappingPresenter : IBrowserView
    {
        private readonly DocumentPresenter _documentPresenter;
        private readonly IViewInitializer<IBrowserView, ContentListBase> _view;
        private readonly EventDispatcher _dispatcher;
        private readonly System.Collections.Generic.List<ConverterBase> _infoProviders;
        private readonly ContentListBase _viewModel;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public EntityMappingPresenter(DocumentPresenter documentPresenter, IViewInitializer<IBrowserView, ContentListBase> view, EventDispatcher dispatcher, System.Collections.Generic.IEnumerable<ConverterBase> infoProviders)
        {
            _viewModel = NotifyPropertyChangedBase.CreateProxy<ContentListBase>();
            _documentPresenter = documentPresenter;
            _view = view;
            _dispatcher = dispatcher;
            // The providers are copied into a list once. Their order matters, because Show uses
            // the first provider whose Exists accepts a node.
            _infoProviders = System.Linq.Enumerable.ToList(infoProviders);

            _view.Initialize(this, this._viewModel);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Show()
        {
            var allItems = new List<ContentEntry>();

            foreach (ContentNode entity in _documentPresenter.Model.Controlled.Document)
            {
                var infoProvider = _infoProviders.FirstOrDefault(p => p.Exists(entity));
                if (infoProvider == null) continue;

                var item = infoProvider.Find(entity);
                // An entry is skipped when an earlier entry has the same Name and Type, so two
                // nodes that map to the same entry appear only once.
                bool found = allItems.Any(el => el.Name == item.Name && el.Type == item.Type);
                if (found) continue;

                allItems.Add(item);
            }

            _viewModel.IsShown = true;
            _viewModel.Items = allItems;
        }

        void IBrowserView.Visit(ContentNode node) => OnEntityChosen(node);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OnEntityChosen(ContentNode node)
        {
            // The list is hidden before the chosen node is handed to the dispatcher.
            _viewModel.IsShown = false;
            _dispatcher.Dispatch(node);
        }
    }
}
