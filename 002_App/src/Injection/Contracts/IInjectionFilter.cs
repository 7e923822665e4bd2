/*
 * Configurable, disposable filter that decides, member by member, whether injection applies to a
 * MemberInfo.
 */
using System.Reflection;
using Configuration3;
namespace Injection.Contracts
{
	public interface IInjectionFilter : IConfigurable, System.IDisposable
	{
		bool ShouldInject(MemberInfo member);
	}
}
