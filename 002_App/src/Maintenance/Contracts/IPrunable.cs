/*
 * Declares one parameterless Prune operation.
 */
namespace Maintenance.Contracts
{
	public interface IPrunable
	{
		void Prune();
	}
}
