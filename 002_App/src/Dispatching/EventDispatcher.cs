/*
 * Passes a content node to the first registered message handler whose Contains accepts it, along
 * with the presenter given at construction. A node that no handler claims is ignored.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Content;
using DocumentViewer;
using Values.Store;

namespace Dispatching
{
    public class EventDispatcher
    {
        private readonly object presenter;
        private readonly List<IMessageHandler> messageHandlers;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public EventDispatcher(IEnumerable<IMessageHandler> handlers, DocumentPresenter notifier)
        {
            presenter = notifier;
            // The handlers are copied into a list once, and their order decides which handler wins
            // when several accept a node.
            messageHandlers = handlers.ToList();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispatch(ContentNode node)
        {
            IMessageHandler handler = messageHandlers.FirstOrDefault((el) => el.Contains(node));
            if (handler == null)
                return;
            handler.Assign(node, (DocumentPresenter)presenter);
        }
    }
}
