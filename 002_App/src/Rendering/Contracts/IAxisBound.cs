/*
 * Declares a single parameterless Render call.
 */
namespace Rendering.Contracts
{
	public interface IAxisBound
	{
		void Render();
	}
}
