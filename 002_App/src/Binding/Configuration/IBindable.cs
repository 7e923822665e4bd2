/*
 * Exposes a read-only TraceSource named BindingConfiguration for objects that take part in
 * binding.
 */
using Data.Binding;
namespace Binding.Configuration
{
	public interface IBindable
	{
		TraceSource BindingConfiguration
		{
			get;
		}
	}
}
