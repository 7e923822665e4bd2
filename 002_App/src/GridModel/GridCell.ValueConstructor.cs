namespace GridModel {
	public partial class GridCell {
		/// <summary>
		/// A one-by-one cell that keeps its own value.
		/// </summary>
		public GridCell(object value) {
			columnSpan = 1;
			rowSpan = 1;
			Model.AddPage(new ObservedValues.ObservableValue(value));
		}
	}
}
