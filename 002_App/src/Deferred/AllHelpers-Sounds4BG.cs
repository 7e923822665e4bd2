using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Deferred
{
	public class LazyValue<T>
	{
		/// <summary>
		/// With only a factory, Lazy&lt;T&gt; runs that factory once even when several threads read
		/// Value at the same moment, and every later read returns the same cached instance.
		/// </summary>
		private readonly System.Lazy<T> lazy;
		public T Value
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return lazy.Value;
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool AlwaysTrueFlag()
		{
			return true;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool AlwaysFalseFlag()
		{
			return false;
		}
		/// <summary>
		/// Resolved from the kernel at the first read of Value (ServiceResolver builds it with
		/// the requesting context's kernel).
		/// </summary>
		public LazyValue(App.Injection.Kernels.IKernel kernel)
		{
			// The closure captures the kernel but does not call Get<T> here, so any failure from
			// the lookup happens at the first read of Value rather than at construction.
			lazy = new System.Lazy<T>(() => App.Injection.Resolution.ResolutionExtensions.Get<T>(kernel));
		}
	}
}

namespace Resolution2
{
	public partial class ServiceResolver : App.Binding.IBindingResolver, Configuration3.IConfigurable, System.IDisposable
	{
		/// <summary>
		/// Holds whatever is assigned through Settings; Resolve does not read it.
		/// </summary>
		private App.Injection.IInjectionSettings settings;
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
		}
		public App.Injection.IInjectionSettings Settings
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return settings;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				settings = value;
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<Di.Configuration.ServiceHolder> Resolve(global::TypeBindings<Type, Di.Configuration.ServiceHolder> bindings, Services.Resolution.ResolutionNode request)
		{
			// Only closed forms of LazyValue<> match, for example LazyValue<IFoo>; any other
			// service yields an empty sequence. Resolve is an iterator, so this check runs when
			// the caller enumerates the result, not when Resolve is called.
			if (request.Service.IsGenericType && request.Service.GetGenericTypeDefinition() == typeof(Deferred.LazyValue<>))
			{
				Di.Configuration.ResolutionChain binding = new Di.Configuration.ResolutionChain(request.Service);
				// The factory ignores its context argument and returns an activator that holds the
				// exact closed type being requested.
				binding.Factory = context => new KernelActivator(request.Service);
				yield return binding;
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ServiceResolver()
		{
			InitializeState();
			InitializeInstance(this);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool OpaqueTrueFlag()
		{
			return true;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool OpaqueFalseFlag()
		{
			return false;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeState()
		{
			Diagnostics2.Bootstrapper.Initialize();
		}
		private partial class KernelActivator : global::TypeInfo
		{
			private Type type;
			[MethodImpl(MethodImplOptions.NoInlining)]
			public KernelActivator(Type type)
			{
				NoOp();
				InitializeInstance(this);
				Type = type;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			public object Create(Services.Container.IContext context)
			{
				// The context's kernel becomes the single constructor argument, so the type needs
				// a public constructor that takes one kernel parameter, as LazyValue<T> has.
				Type type = Type;
				object[] args = new object[1]
				{
					context.Kernel
				};
				// Activator.CreateInstance throws MissingMethodException when no constructor
				// matches the argument array.
				return Activator.CreateInstance(type, args);
			}
			public Type Type
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return type;
				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				private set
				{
					type = value;
				}
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void NoOp()
			{
				Diagnostics2.Bootstrapper.Initialize();
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool IsAlwaysTrue()
			{
				return true;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool IsAlwaysFalse()
			{
				return false;
			}
			internal static void InitializeInstance(object a) { }
		}
		internal static void InitializeInstance(object a) { }
	}
}
