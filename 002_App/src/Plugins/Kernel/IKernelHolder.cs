/*
 * Gives read-only access to an IKernel.
 */
using App.Injection.Kernels;
namespace Plugins.Kernel
{
	public interface IKernelHolder
	{
		IKernel Kernel
		{
			get;
		}
	}
}
