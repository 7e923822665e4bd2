using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace PropertyBinding {
	public class PropertyBinder<TModel> where TModel : INotifyPropertyChanged {
		/// <summary>
		/// A list rather than a dictionary keeps the registration order and allows several handlers
		/// per property name.
		/// </summary>
		private readonly List<KeyValuePair<string, Action>> m_listeners;
		private readonly TModel m_model;
		private readonly Func<bool> m_ConsultCond;

		private interface IValueGetter<out TProp> {
			TProp Get(object a);
		}

		private class DelegateGetter<TGetterModel, TProp> : IValueGetter<TProp> {
			private readonly Func<TGetterModel, TProp> m_factory;

			public TProp Get(object a) {
				return m_factory((TGetterModel) a);
			}
		}

		public PropertyBinder<TModel> BindProperty<TProp>(string a, Action<TProp> handler, bool b = false) {
			if(a == null) throw new ArgumentNullException("propertyName");
			if(handler == null) throw new ArgumentNullException("handler");
			IValueGetter<TProp> getter = (IValueGetter<TProp>) Activator.CreateInstance(typeof(PropertyBinder<>.DelegateGetter<,>).MakeGenericType(typeof(TModel), m_model.GetType(), typeof(TProp)), (object) a);

			// The value is read from the model each time the notification fires, not captured at
			// registration.
			m_listeners.Add(new KeyValuePair<string, Action>(a, () => handler(getter.Get(m_model))));
			if(b) handler(getter.Get(m_model));
			return this;
		}

		public PropertyBinder<TModel> BindAction(string a, Action b, bool c = false) {
			if(a == null) throw new ArgumentNullException("propertyName");
			if(b == null) throw new ArgumentNullException("handler");
			m_listeners.Add(new KeyValuePair<string, Action>(a, b));
			if(c) b();
			return this;
		}

		private void OnModelPropertyChanged(object a, PropertyChangedEventArgs b) {
			// When the gating condition returns true, every handler is skipped for this
			// notification.
			if(m_ConsultCond()) return;
			// Handlers run in registration order, and every entry whose name matches exactly runs,
			// so one name can have several handlers. A null or empty name from the model matches
			// no entry.
			foreach(var handler in m_listeners.Where(s => s.Key == b.PropertyName).Select(s => s.Value))
				handler();
		}

		/// <summary>
		/// Follows the model's property changes for this control; once the control is disposed the
		/// handlers are skipped.
		/// </summary>
		public PropertyBinder(TModel model, Control control) {
			if(model == null) throw new ArgumentNullException("model");
			m_model = model;
			m_listeners = new List<KeyValuePair<string, Action>>();
			m_ConsultCond = () => control != null && control.IsDisposed;
			m_model.PropertyChanged += OnModelPropertyChanged;
		}
	}
}
