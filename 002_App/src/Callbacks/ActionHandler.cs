/*
 * Adapts a caller-supplied delegate to IDocumentHandler: both Handle and the explicit Visit pass
 * the collection straight to that delegate.
 */
using System;
using Documents;
using Selection.Contracts;

namespace Callbacks
{
	public class ActionHandler : IDocumentHandler
	{
		private readonly Action<EntityCollection> _action;

		public ActionHandler(Action<EntityCollection> action)
		{
			_action = action;
		}

		public void Handle(EntityCollection document)
		{
			_action(document);
		}

		void IDocumentHandler.Visit(EntityCollection document) => Handle(document);
	}
}
