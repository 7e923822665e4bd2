/*
 * Binds a page-cache model to a view element inside a grid cell and keeps a list of event
 * components subscribed to that cell. The constructor runs the diagnostics bootstrapper, gives the
 * cell a shared label view, and starts with a fresh cache that already holds one null-accessor
 * page. The subscription list is created only on the first Subscribe, so every method that reads
 * it first checks for null. Static helpers perform the casts and forward each call to the cache,
 * list or clone operation, while the public members hold the null checks.
 */
using System;
using System.Runtime.CompilerServices;

namespace Bindings2
{
	public partial class ModelViewBinding : global::Controls.Views.GridCell
	{
		/// <summary>
		/// Stored as object, and the Model getter casts it back to PageCache; only the Model setter
		/// writes it, and that setter accepts only a non-null PageCache.
		/// </summary>
		private object model;

		private object view;

		/// <summary>
		/// Stays null until the first Subscribe, so Unsubscribe returns early and FindBinding
		/// returns null until then.
		/// </summary>
		private object subscriptions;

		private object controller;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ModelViewBinding()
		{
			// The bootstrapper runs before any field is assigned or any helper is called.
			InitializeHost();
			controller = null;
			InitializeInstance(this);
			// SetViewHelper goes through the virtual View setter, so a subclass override of View
			// already runs here during construction.
			SetViewHelper(this, Styles2.LabelElement.Instance);
			SetController(null);
			// The model assigned here is a new cache that holds no pages yet; the next line adds
			// the first page.
			Model = new PageCaching.PageCache();
			// The null property accessor is passed to AddPage as the page argument, and the value
			// AddPage returns is not kept.
			ExecuteQuery(Model, NullAccessors.NullPropertyAccessor.Instance);
		}

		public PageCaching.PageCache Model
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return (PageCaching.PageCache)model;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				// Null is refused, so the Model getter only ever returns a cache that was actually
				// assigned; the exception message comes from the localized string table.
				if (value == null) {
					throw new Exceptions.ProcessingException(Localization3.StringTable.GetFormatName(206330));
				}
				model = value;
			}
		}

		public virtual Views2.ViewElement View
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return (Views2.ViewElement)view;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				if (value == null) {
					// A null view is refused with ArgumentNullException, and the previously
					// assigned view stays in place.
					throw new System.ArgumentNullException(Localization3.StringTable.GetFormatName(206374));
				}
				view = value;
			}
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Interaction.InteractiveItemList GetSubscriptions()
		{
			return (Interaction.InteractiveItemList)subscriptions;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Subscribe(global::Controls.Events.ComponentBase component)
		{
			if (subscriptions == null) {
				// The list is created lazily, so cells that never receive a subscriber never
				// allocate one.
				subscriptions = new Interaction.InteractiveItemList();
			}
			SubscribeHelper(subscriptions, component);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Unsubscribe(global::Controls.Events.ComponentBase component)
		{
			if (subscriptions == null) {
				return;
			}
			UnsubscribeHelper(subscriptions, component);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public global::Controls.Events.ComponentBase FindBinding(System.Type type)
		{
			if (subscriptions == null) {
				return null;
			}
			return (global::Controls.Events.ComponentBase)FindBindingHelper(subscriptions, type);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public T FindBinding<T>() where T : class, global::Controls.Events.ComponentBase
		{
			// The as-cast gives null both when no match is found and when the match is not a T.
			return (object)FindBinding(typeof(T)) as T;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Editors.ValueEditorControl GetController()
		{
			return (Editors.ValueEditorControl)controller;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetController(Editors.ValueEditorControl value)
		{
			controller = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public global::Controls.Views.GridCell CreateCopy()
		{
			// MemberwiseClone makes a shallow copy, so the copy shares the same model, view,
			// controller and subscription list. If the list already exists, a Subscribe on either
			// cell shows up in both; if it is still null, each cell later creates its own list.
			return (global::Controls.Views.GridCell)ShallowCopy(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeHost()
		{
			Diagnostics2.Bootstrapper.Initialize();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetViewHelper(object binding, object view)
		{
			((ModelViewBinding)binding).View = (Views2.ViewElement)view;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ExecuteQuery(object cache, object page)
		{
			return ((PageCaching.PageCache)cache).AddPage((global::IEventArgs)page);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SubscribeHelper(object list, object component)
		{
			((Interaction.InteractiveItemList)list).AddItem((global::Controls.Events.ComponentBase)component);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void UnsubscribeHelper(object list, object component)
		{
			((Interaction.InteractiveItemList)list).RemoveItem((global::Controls.Events.ComponentBase)component);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object FindBindingHelper(object list, Type type)
		{
			return ((Interaction.InteractiveItemList)list).ResolveItem(type);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ShallowCopy(object source)
		{
			return ((ModelViewBinding)source).MemberwiseClone();
		}
		internal static void InitializeInstance(object a) { }
	}
}
