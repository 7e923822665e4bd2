using System;
using System.Collections.Generic;
using System.Linq;
using App.Binding;
using App.Injection.Defaults;
using App.Injection.Kernels;
using App.Injection.Resolution;
using Deferred;
using Resolution2;
using Services.Container;
using Xunit;

namespace Tests.Injection
{
	public interface IEngine
	{
	}

	public class Engine : IEngine
	{
	}

	public class SpareEngine : IEngine
	{
	}

	public class Car
	{
		public Car(IEngine engine)
		{
			Engine = engine;
		}

		public IEngine Engine { get; }
	}

	public class Garage
	{
		public Garage(IEnumerable<IEngine> engines)
		{
			Engines = engines.ToList();
		}

		public List<IEngine> Engines { get; }
	}

	public class KernelTests
	{
		/// <summary>
		/// The kernel as App.Injection2.ServiceLocator.CreateKernel makes it: its own resolver for
		/// missing bindings in place of the default ones.
		/// </summary>
		private static BindingBuilder CreateKernel()
		{
			// No plugin modules, so only the kernel's own components are in play.
			BindingBuilder kernel = new BindingBuilder(new InjectionSettings(), new InjectionModules.IPlugin[0]);
			// All default resolvers are removed first, so ServiceResolver is the only one
			// consulted for missing bindings.
			kernel.Components.RemoveAll<IBindingResolver>();
			kernel.Components.Add<IBindingResolver, ServiceResolver>();
			return kernel;
		}

		[Fact]
		public void ConstructorGetsTheBoundImplementationOfItsInterface()
		{
			IKernel kernel = CreateKernel();
			kernel.Bind(typeof(IEngine)).To(typeof(Engine));
			kernel.Bind<Car>().ToSelf();

			Car car = kernel.Get<Car>();

			Assert.IsType<Engine>(car.Engine);
			// The default scope is transient, so each Get builds a new Car.
			Assert.NotSame(car, kernel.Get<Car>());
		}

		[Fact]
		public void SingletonIsTheSameInstanceEveryTime()
		{
			IKernel kernel = CreateKernel();
			kernel.Bind<IEngine>().To<Engine>().InSingletonScope();
			kernel.Bind<Car>().ToSelf();

			Assert.Same(kernel.Get<IEngine>(), kernel.Get<IEngine>());
			// Car stays transient, but every Car gets the one singleton engine.
			Assert.Same(kernel.Get<Car>().Engine, kernel.Get<Car>().Engine);
		}

		[Fact]
		public void ConstantBindingReturnsTheConstant()
		{
			IKernel kernel = CreateKernel();
			Engine engine = new Engine();
			kernel.Bind<IEngine>().ToConstant(engine);
			kernel.Bind<Car>().ToSelf();

			Assert.Same(engine, kernel.Get<IEngine>());
			Assert.Same(engine, kernel.Get<Car>().Engine);
		}

		[Fact]
		public void MethodRunsOnceWithTheContextInSingletonScope()
		{
			IKernel kernel = CreateKernel();
			List<IContext> contexts = new List<IContext>();
			kernel.Bind<Car>().ToSelf().InSingletonScope();
			kernel.Bind<IEngine>().To<Engine>();
			// Like ServiceLocator's PageEditor binding: the method reads another service through
			// the context's kernel.
			kernel.Bind<Garage>().ToMethod(context =>
			{
				// Every call is recorded, so the Single below shows the method ran once.
				contexts.Add(context);
				return new Garage(new[] { context.Kernel.Get<Car>().Engine });
			}).InSingletonScope();

			Garage garage = kernel.Get<Garage>();

			Assert.Same(garage, kernel.Get<Garage>());
			IContext seen = Assert.Single(contexts);
			Assert.Same(kernel, seen.Kernel);
			// The context's descriptor names the requested service, Garage.
			Assert.Equal(typeof(Garage), seen.Descriptor().Service);
			Assert.Same(kernel.Get<Car>().Engine, Assert.Single(garage.Engines));
		}

		[Fact]
		public void UnboundInterfaceFails()
		{
			IKernel kernel = CreateKernel();
			kernel.Bind<Car>().ToSelf();

			InvalidOperationException direct = Assert.Throws<InvalidOperationException>(() => kernel.Get<IEngine>());
			// A failure in a dependency surfaces through Car, and its message still names IEngine.
			InvalidOperationException injected = Assert.Throws<InvalidOperationException>(() => kernel.Get<Car>());

			Assert.Contains("IEngine", direct.Message);
			Assert.Contains("IEngine", injected.Message);
		}

		[Fact]
		public void TwoBindingsOfOneServiceGiveAllButNotOne()
		{
			IKernel kernel = CreateKernel();
			kernel.Bind<Garage>().ToSelf();
			// With no IEngine binding, an IEnumerable dependency gets an empty list instead of
			// failing.
			Assert.Empty(kernel.Get<Garage>().Engines);

			kernel.Bind<IEngine>().To<Engine>();
			kernel.Bind<IEngine>().To<SpareEngine>();

			// Two bindings make a single Get ambiguous. GetAll and enumerable injection return
			// both, in binding order.
			Assert.Throws<InvalidOperationException>(() => kernel.Get<IEngine>());
			Assert.Equal(new[] { typeof(Engine), typeof(SpareEngine) }, kernel.GetAll<IEngine>().Select(e => e.GetType()));
			Assert.Equal(new[] { typeof(Engine), typeof(SpareEngine) }, kernel.Get<Garage>().Engines.Select(e => e.GetType()));
		}

		[Fact]
		public void LazyValueIsMadeByTheProgramsResolverAndResolvesAtFirstRead()
		{
			IKernel kernel = CreateKernel();
			kernel.Bind<IEngine>().To<Engine>().InSingletonScope();

			LazyValue<IEngine> lazy = kernel.Get<LazyValue<IEngine>>();

			// The same instance, because IEngine is a singleton and the lazy value reads it
			// through the kernel.
			Assert.Same(kernel.Get<IEngine>(), lazy.Value);

			// With every resolver removed, no lazy value can be made, so the first one came from
			// the program's resolver.
			kernel.Components.RemoveAll<IBindingResolver>();
			Assert.Throws<InvalidOperationException>(() => kernel.Get<LazyValue<Car>>());
		}
	}
}
