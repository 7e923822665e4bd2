/*
 * Prefers a fixed text, falling back to the cell's display text.
 */
using CellEvents;
using TooltipControls;

namespace TextProviders
{
	public class TextProvider : TooltipTextFormatter, IEventArgs
	{
		private string text;

		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
			}
		}

		public string GetText(CellReference cell)
		{
			// Empty cells get the fixed text even if it is null.
			if (!string.IsNullOrEmpty(text) || cell.IsEmpty())
			{
				return text;
			}
			return cell.GetDisplayText();
		}
	}
}
