/*
 * Moves the active entry through the entry source's entries in address order, keeping the active
 * item on the controller. After each successful move, the new entry goes to the document
 * presenter's canvas as an address value, and the document is retargeted to a page navigator for
 * that entry. Each call re-reads and re-sorts the entries, so it sees the current list. Next and
 * previous need an active item, while first and last do not.
 */
using System.Linq;
using App.Graphing.Addressing;
using App.Graphing.Data;
using DocumentViewer;
using Dragging;
using DumpViewCursors;
using Persistence.Snapshots;

namespace DebugViewer
{
    public class MemoryViewPresenter : Actions.Contracts.PresenterBase
    {
        /// <summary>
        /// The controller holds the active item, which is the only selection state that these
        /// methods read and replace.
        /// </summary>
        private readonly ControlInvokerBase controller;
        private readonly IEntrySource entrySource;
        private readonly ICanvas canvas;
        private readonly DocumentPresenter documentPresenter;
        
        /// <summary>
        /// The parameters are taken in order as controller, entry source, canvas and document
        /// presenter.
        /// </summary>
        public MemoryViewPresenter(ControlInvokerBase a, IEntrySource b, ICanvas c, DocumentPresenter d) {
            this.controller = a;
            this.entrySource = b;
            this.canvas = c;
            this.documentPresenter = d;
        }
        
        /// <summary>
        /// Shows the current active item on the canvas, and does nothing when no item is active.
        /// </summary>
        public void UpdatePointerState() {
            if (this.controller.GetActiveItem() == null)
                return;
            
            this.canvas.Show(this.controller.GetActiveItem(), null);
        }
        
        public void SelectLowestAddressEntry() {
            // OrderBy is stable, so among entries sharing the lowest address the first in source
            // order wins, and an empty source yields null.
            var a = this.entrySource.GetEntries().OrderBy(m => m.Address).FirstOrDefault();
            
            if (a == null)
                return;
            
            // The active item is set first, then the address value is set, and then the document
            // navigates to the entry.
            this.controller.SetActiveItem(a);
            
            this.documentPresenter.Canvas.SetAddressValue(DataRecord.Create(a, this.documentPresenter.Model.Controlled.Document));

            // Document is assigned before UpdateTarget, so the navigator uses the same document
            // that the DataRecord above was built from.
            var navigator = new PageNavigator(a.GetOrCreateEntity(), null);
            navigator.Document = this.documentPresenter.Model.Controlled.Document;
            this.documentPresenter.Document.UpdateTarget(navigator);
        }
        
        public void SelectNextEntry() {
            var current = this.controller.GetActiveItem();
            
            if (current == null)
                return;
            
            // The test is strictly greater, so entries at the current address are skipped: with
            // addresses 10, 20, 20, 30 and current 20 the result is 30, and at the highest address
            // nothing changes.
            var a = this.entrySource.GetEntries().OrderBy(m => m.Address).FirstOrDefault(m => m.Address > current.Address);

            if (a == null)
                return;
            
            this.controller.SetActiveItem(a);
                        
            this.documentPresenter.Canvas.SetAddressValue(DataRecord.Create(a, this.documentPresenter.Model.Controlled.Document));

            var navigator = new PageNavigator(a.GetOrCreateEntity(), null);
            navigator.Document = this.documentPresenter.Model.Controlled.Document;
            this.documentPresenter.Document.UpdateTarget(navigator);
        }
        
        public void SelectPreviousEntry() {
            var current = this.controller.GetActiveItem();
            
            if (current == null)
                return;
            
            // Sorting descending and taking the first lower address gives the nearest predecessor:
            // with 10, 20, 30 and current 30 the result is 20.
            var a = this.entrySource.GetEntries().OrderByDescending(m => m.Address).FirstOrDefault(m => m.Address < current.Address);

            if (a == null)
                return;
            
            this.controller.SetActiveItem(a);
                        
            this.documentPresenter.Canvas.SetAddressValue(DataRecord.Create(a, this.documentPresenter.Model.Controlled.Document));

            var navigator = new PageNavigator(a.GetOrCreateEntity(), null);
            navigator.Document = this.documentPresenter.Model.Controlled.Document;
            this.documentPresenter.Document.UpdateTarget(navigator);
        }
        
        public void SelectLastEntry() {
            // When several entries share the highest address, this picks the last of them in
            // source order.
            var a = this.entrySource.GetEntries().OrderBy(m => m.Address).LastOrDefault();
            
            if (a == null)
                return;
            
            this.controller.SetActiveItem(a);
                        
            this.documentPresenter.Canvas.SetAddressValue(DataRecord.Create(a, this.documentPresenter.Model.Controlled.Document));

            var navigator = new PageNavigator(a.GetOrCreateEntity(), null);
            navigator.Document = this.documentPresenter.Model.Controlled.Document;
            this.documentPresenter.Document.UpdateTarget(navigator);
        }

                // The five commands under the names PresenterBase gives them (EventRelay: Alt+Enter, Home,
                // Page Down, Page Up, End).
                void Actions.Contracts.PresenterBase.Start() => UpdatePointerState();
                /// <summary>
                /// These explicit implementations forward each PresenterBase member to the
                /// selection method of the same position.
                /// </summary>
                void Actions.Contracts.PresenterBase.Stop() => SelectLowestAddressEntry();
                void Actions.Contracts.PresenterBase.Pause() => SelectNextEntry();
                void Actions.Contracts.PresenterBase.Resume() => SelectPreviousEntry();
                void Actions.Contracts.PresenterBase.Cancel() => SelectLastEntry();
    }
}
