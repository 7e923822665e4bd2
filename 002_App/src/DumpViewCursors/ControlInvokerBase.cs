using Addressing;
using App.Graphing.Addressing;
using App.Graphing.Formatting;

namespace DumpViewCursors
{
	/// <summary>
	/// The 2D view's cursor and item service that other parts get from the container
	/// (AddressRulerControl.GetHandler): the address at the cursor, the start address, the data
	/// format shown, the maps listed in the view and the map whose highlight was clicked. The last
	/// six are the names other callers use for the same members.
	/// </summary>
	public interface ControlInvokerBase
	{
		int CurrentOffset { get; }
		int BaseOffset { get; }
		DataFormatAdapter CurrentState { get; }
		void ApplyItem(DataRecord record);
		void Reset();
		MapEntity ActiveItem { get; set; }
		DataFormatAdapter GetNextValue();
		DataFormatAdapter GetItem();
		void AttachRecord(DataRecord record);
		MapEntity GetSelectedEntity();
		MapEntity GetActiveItem();
		void SetActiveItem(MapEntity entity);
	}
}
