/*
 * Declares a resolution context that ties an IKernel to a ResolutionNode descriptor, a
 * ServiceHolder registry and an owning directive collection. Resolve and ResolveInstance are its
 * entry points for resolution. Owner is read and written through two overloads of one name.
 */
using App.Injection.Kernels;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace Services.Container
{
	public interface IContext
	{
		IKernel Kernel
		{
			get;
		}
		Services.Resolution.ResolutionNode Descriptor();
		Di.Configuration.ServiceHolder Registry();
		Directives.IDirectiveCollection Owner();
		void Owner(Directives.IDirectiveCollection owner);
		ICollection<IMetadataAttribute> Dependencies();
		System.Type[] ParameterTypes();
		bool Frozen();
		TypeInfo Lifetime();
		object ResolveInstance();
		object Resolve();
	}
}
