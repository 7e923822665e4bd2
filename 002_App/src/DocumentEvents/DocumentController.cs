/*
 * Runs a document handler against the entities resolved for the cached session's document. On
 * success the session is locked and DocumentChanged subscribers are notified. If the handler
 * throws, the session is unlocked instead and the exception propagates with no notification.
 */
using System;
using Lookup;
using Caching;
using Documents;
using DocumentTracking;
using Selection.Contracts;

namespace DocumentEvents
{
    public class DocumentController
    {
        readonly PageCache pageCache;
        readonly Binder binder;
        EventHandler documentChanged;
        public DocumentController(PageCache cache, Binder documentBinder)
        {
            pageCache = cache;
            binder = documentBinder;
        }
        public event EventHandler DocumentChanged
        {
            // Subscriptions are combined into the private delegate that Execute invokes.
            add { documentChanged = (EventHandler) Delegate.Combine(documentChanged, value); }
            remove { documentChanged = (EventHandler) Delegate.Remove(documentChanged, value); }
        }
        public void Execute(IDocumentHandler handler)
        {
            DocumentHost session = pageCache.GetSession();
            EntityCollection entities = binder.Resolve(session.Document);
            try
            {
                handler.Visit(entities);
            }
            catch (Exception)
            {
                session.Unlock();
                throw;
            }
            session.Lock();
            // Subscribers receive the handler as sender and null event arguments.
            if (documentChanged != null) documentChanged.Invoke(handler, null);
        }
    }
}
