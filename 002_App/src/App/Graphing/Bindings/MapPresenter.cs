/*
 * Keeps two matrix locations for a document model and a page navigator taken from a data record: a
 * stored location and a current one. The constructor sets Map before calling LoadLocations,
 * because LoadLocations reads the navigator's context. LoadLocations fills each location from a
 * TableAdapter only when the matching buffer exists and has a positive size. UpdateLocation
 * replaces the current location, passes it to a fresh ValueEncoder's ResetGridRange, and then
 * raises PositionChanged.
 */
using System;
using Addressing;
using App.Graphing.Addressing;
using App.Graphing.Data;
using App.Graphing.Formatting;
using App.Graphing.Matrices;
using App.Graphing.ProjectModels;
using Children;
using Contexts2;
using FileBuffers;
using Matrices2;
using TuningTables;
using ValueEncoding2;

namespace App.Graphing.Bindings {

    /// <summary>
    /// Tracks the selected and current location in a map of a project model.
    /// </summary>
    public class MapPresenter
	{
		/// <summary>
		/// Held as object and cast back to DocumentModel2 wherever its actions are read.
		/// </summary>
		private readonly object model;

		/// <summary>
		/// Stays null until LoadLocations finds a non-empty target buffer or UpdateLocation is
		/// called, so GetCurrentLocation can return null.
		/// </summary>
		private object currentLocation;

		private PageNavigator map;

		/// <summary>
		/// Set only inside LoadLocations, so it stays null when the source buffer is missing or has
		/// size zero or less.
		/// </summary>
		private MatrixWrapper location;

		/// <summary>
		/// Gets the map the presenter works on.
		/// </summary>
        public PageNavigator Map
		{
            get => map;
            private set => map = value;
        }

		/// <summary>Occurs when the current location has been updated.</summary>
		public event EventHandler PositionChanged;

        public MatrixWrapper GetLocation() => location;

        private void SetLocation(MatrixWrapper value) => location = value;

        public MatrixWrapper GetCurrentLocation()
		{
			return (MatrixWrapper) currentLocation;
		}

        public void UpdateLocation(MatrixWrapper value) {
            currentLocation = value;
            // A new encoder is built on every update from the model's actions and a value taken
            // from Map.
            ValueEncoder encoder = new ValueEncoder((ObjectLink) GetModelActions(model), (DataFormatAdapter) GetMapObject(Map));
            RegisterLocation(encoder, value, GetAddress(Map));
            // With no subscribers the event is skipped, but the encoder has already been updated.
            if (PositionChanged == null) {
                return;
            }

            // The event arguments are passed as null, not EventArgs.Empty.
            RaiseEvent(PositionChanged, this, null);
        }

        public MapPresenter(DocumentModel2 model, DataRecord record) {
            this.model = model;
            Map = (PageNavigator) GetMapValue(record);
            LoadLocations();
        }

        private void LoadLocations() {
            TableAdapter adapter = new TableAdapter((EntityContext) GetSourceRoot(GetModelActions(model)), (MapEntity) GetMapTiles(Map));
            bool empty;
            // A missing source buffer counts as empty; otherwise a size of 0 also counts as empty.
            if (GetSourceParent(GetModelActions(model)) == null) {
                empty = true;
            } else {
                empty = CompareOrder(GetSourceParent(GetModelActions(model))) <= 0;
            }

            if (!empty) {
                // The stored location comes from the adapter's Original property.
                SetLocation(new MatrixWrapper((MatrixBase) GetInnerValue(GetOriginal(adapter))));
            }

            // The same flag is reused for the target buffer, so both tests must stay in this
            // order.
            if (GetSourceLink(GetModelActions(model)) == null) {
                empty = true;
            } else {
                empty = CompareOrder(GetSourceLink(GetModelActions(model))) <= 0;
            }

            if (empty) {
                return;
            }

            // The current location comes from the GetOriginal() method, not from the Original
            // property used above.
            currentLocation = new MatrixWrapper((MatrixBase) GetInnerValue(GetOriginalSource(adapter)));
        }

		internal static object GetModelActions (object a) => ((DocumentModel2) a).GetActions () ;

		internal static object GetMapObject (object a) => ((DataRecord) a).GetFormatCode () ;

		internal static int GetAddress (object a) => ((DataRecord) a).Address ;

		internal static void RegisterLocation (object a, object b, int c) => ((ValueEncoder) a).ResetGridRange ( (MatrixWrapper) b, c ) ;

		internal static void RaiseEvent (object a, object b, object c)
		=>		((System.EventHandler) a).Invoke ( b, (System.EventArgs) c ) ;

		internal static object GetMapValue (object a) => ((DataRecord) a).GetNavigator () ;

		internal static object GetSourceRoot (object a) => ((ObjectLink) a).CreateNode () ;

		internal static object GetMapTiles (object a) => ((PageNavigator) a).Context ;

		internal static object GetSourceParent (object a) => ((ObjectLink) a).GetSource () ;

		/// <summary>
		/// Returns the buffer's size, which LoadLocations tests against zero.
		/// </summary>
		internal static int CompareOrder (object a) => ((BufferedFile) a).GetSize () ;

		internal static object GetOriginal (object a) => ((TableAdapter) a).Original ;

		internal static object GetInnerValue (object a) => ((MatrixBase) a).ToArrayMatrix () ;

		internal static object GetSourceLink (object a) => ((ObjectLink) a).GetTarget () ;

		internal static object GetOriginalSource (object a) => ((TableAdapter) a).GetOriginal () ;
    }
}
