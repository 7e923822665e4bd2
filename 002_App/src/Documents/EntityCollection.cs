namespace Documents
{
	using Content;
	using CatalogStore;
	using Entities2;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Runtime.CompilerServices;
	using Caching.Models;
	using Identity3;

	/// <summary>
	/// Represents the collection of entities loaded from a catalog.
	/// </summary>
	public sealed class EntityCollection : IEnumerable<ContentNode>
	{
#pragma warning disable  SA1401
		private readonly object context;
		private readonly Dictionary<Guid, ContentNode> entities;
		private readonly IEnumerable<IEntityProvider> handlers;
#pragma warning restore  SA1401

		/// <summary>
		/// Initializes a new instance of the <see cref="EntityCollection" /> class.
		/// </summary>
		/// <param name="catalog">The context.</param>
		/// <param name="handlers">The serialization handlers.</param>
		/// <exception cref="InvalidDataException">Error loading <i>node</i>.</exception>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public EntityCollection(ItemCatalog catalog, IEnumerable<IEntityProvider> handlers)
		{
			this.context = catalog;
			if (handlers == null) throw new ArgumentNullException("handlers");
			this.handlers = handlers;
			this.entities = new Dictionary<Guid, ContentNode>();

			// Items whose handler defers unpacking are held here and built only after every other
			// item has been added, so a deferred handler can look up the non-deferred entities
			// through this collection.
			Dictionary<PageEntry, IEntityProvider> deferred = new Dictionary<PageEntry, IEntityProvider>();
			foreach (var element in catalog)
			{
				// The first handler in the list that accepts the item's type wins, so the order of
				// the handler list decides which one is used.
				IEntityProvider handler = this.handlers.FirstOrDefault((IEntityProvider h) => h.IsTypeGuidSupported(element.Parent()));

				// One item with no matching handler aborts the whole load; nothing is skipped.
				if (handler == null)
				{
					throw new InvalidDataException("Error loading node. The type '" + element.Parent());
				}

				if (handler.IsDefferedUnpack)
				{
					deferred.Add(element, handler);
				}
				else
				{
					ContentNode node = handler.GetEntity(element.Value() as DataBlock, this);
					node.EntityGuid = element.Key();
					// Add throws on a duplicate key, so two items with the same identifier make
					// the constructor fail.
					this.entities.Add(element.Key(), node);
				}
			}

			// Deferred items run in the order the dictionary returns them, which is not guaranteed
			// to match the catalog order.
			foreach (var t in deferred)
			{
				ContentNode node = t.Value.GetEntity(t.Key.Value() as DataBlock, this);
				node.EntityGuid = t.Key.Key();
				this.entities.Add(t.Key.Key(), node);
			}
		}

		/// <summary>
		/// Adds the specified node.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <exception cref="NullReferenceException">The node has no data.</exception>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Attach(ContentNode node)
		{
			// A node already held keeps its entry: the tree's new map is linked to the document
			// twice (EditableTreeView's AttachMapDocument, then AddEntry) and would else be held twice.
			if (entities.TryGetValue(node.EntityGuid, out ContentNode held) && held == node)
				return;
			if (node.Data != null)
			{
				// The catalog assigns the identifier; it is written to the node before the node is
				// added, so the dictionary key and EntityGuid always match.
				node.EntityGuid = ((ItemCatalog)this.context).CreateEntry((DataBlock)node.Data);
				this.entities.Add(node.EntityGuid, node);
			}
			else
			{
				throw new NullReferenceException("The object cannot be null.");
			}
		}

		/// <summary>
		/// Removes the specified node.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <returns><see langword="true" /> if the object has been successfully removed or <see langword="false" />.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Detach(ContentNode node)
		{
			// The in-memory entry is removed even when the catalog has no such identifier; only
			// the catalog's result is returned.
			_ = this.entities.Remove(node.EntityGuid);
			return ((ItemCatalog)this.context).RemoveById(node.EntityGuid);
		}

		/// <summary>
		/// Finds the entity.
		/// </summary>
		/// <typeparam name="T">Type of the entity.</typeparam>
		/// <param name="guid">The GUID.</param>
		/// <returns>The entity.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public T GetEntity<T>(Guid guid)
			where T : class, ContentNode
		{
			// This scans every entry instead of indexing by key. A node of a different type under
			// the same identifier gives null, not a cast error.
			var value = this.entities.FirstOrDefault(p => p.Key == guid && p.Value is T);
			if (value.Value != null) return (T)value.Value;
			return null;
		}

		/// <summary>
		/// Finds the stored element.
		/// </summary>
		/// <typeparam name="T">Type of the element.</typeparam>
		/// <param name="guid">The GUID.</param>
		/// <returns>The element.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public T GetElement<T>(Guid guid)
			where T : DataBlock
		{
			var g = (IEnumerable<PageEntry>)this.context;
			// The lookup goes straight to the catalog, so it also finds items that were loaded as
			// deferred or never turned into entities.
			var value = g.FirstOrDefault(e => e.Key().Equals(guid));
			// Returns null when no item matches; an item of another type throws
			// InvalidCastException.
			return (T)value?.Value();
		}

		/// <summary>
		/// Returns an enumerator that iterates through the entities.
		/// </summary>
		/// <returns>
		/// An enumerator of the entity objects.
		/// </returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerator<ContentNode> GetEnumerator() => this.entities.Values.GetEnumerator();

		/// <summary>
		/// Returns an enumerator that iterates through the entities.
		/// </summary>
		/// <returns>
		/// An <see cref="IEnumerator"/> object that can be used to iterate through the entity objects.
		/// </returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
	}
}
