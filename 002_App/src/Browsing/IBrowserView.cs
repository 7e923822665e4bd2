/*
 * Declares a visitor-style callback that receives one ContentNode per call.
 */
namespace Browsing
{
	public interface IBrowserView
	{
		void Visit(Content.ContentNode node);
	}
}
