/*
 * Declares a source that enumerates Highlight items, can be refreshed with Update, and exposes a
 * read-only Ready flag.
 */
using Highlighting;
using System.Collections.Generic;
namespace Data.Refresh
{
	public interface FormCollection
	{
		IEnumerable<Highlighting.Highlight> EnumerateItems();
		void Update();
		bool Ready
		{
			get;
		}
	}
}
