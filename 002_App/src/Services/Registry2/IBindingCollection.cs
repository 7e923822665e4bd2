/*
 * Declares a disposable registry of IConfigurable components attached to a settable IKernel.
 * Components are registered by component and implementation type pairs, and looked up or removed
 * through generic or Type-based calls. Add and AddTransient require the implementation to be the
 * component type.
 */
using App.Injection.Kernels;
using System;
using System.Collections.Generic;
using Configuration3;
namespace Services.Registry2
{
	public interface IBindingCollection : IDisposable
	{
		IKernel Kernel
		{
			get;
			set;
		}
		void Add<TComponent, TImplementation>() where TComponent : IConfigurable where TImplementation : TComponent, IConfigurable;
		void RemoveAll<T>() where T : IConfigurable;
		void RemoveAll(Type type);
		T Get<T>() where T : IConfigurable;
		IEnumerable<T> GetAll<T>() where T : IConfigurable;
		object Get(Type type);
		IEnumerable<object> GetAll(Type type);
		void AddTransient<TComponent, TImplementation>() where TComponent : IConfigurable where TImplementation : TComponent, IConfigurable;
	}
}
