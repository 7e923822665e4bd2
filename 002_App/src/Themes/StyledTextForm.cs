/*
 * A dockable form whose content id is always "StyledTextForm".
 */
namespace Themes
{
	using FentaNia;

	public class StyledTextForm : DockableForm
	{
		public StyledTextForm()
			: base("StyledTextForm")
		{
		}
	}
}
