/*
 * A grid cell that adds a read-only Title, stored as object and cast to CellTitle on each read.
 */
using GridModel;

namespace GridCaptions {
	public class CaptionedCell:
		GridCell {
		
		private object title;
		
		public CellTitle Title {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return ((CellTitle)(this.title));
			}
		}
	}
}
