/*
 * Plugin with a Name, load and unload hooks that receive the kernel, and a Configure step.
 */
using Plugins.Kernel;
using App.Injection.Kernels;
namespace InjectionModules
{
	public interface IPlugin : IKernelHolder
	{
		string Name
		{
			get;
		}
		void OnLoad(IKernel kernel);
		void OnUnload(IKernel kernel);
		void Configure();
	}
}
