using Addressing;
using App.Graphing.Addressing;
using App.Graphing.Formatting;

namespace Charting
{
	public partial class AddressRulerControl
	{
		internal partial class ControlInvokers
		{
			/// <summary>
			/// Paired aliases: GetNextValue and GetItem both return CurrentState, and both
			/// MapEntity getters return ActiveItem.
			/// </summary>
			public DataFormatAdapter GetNextValue() => CurrentState;

			public DataFormatAdapter GetItem() => CurrentState;

			public void AttachRecord(DataRecord record) => ApplyItem(record);

			public MapEntity GetSelectedEntity() => ActiveItem;

			public MapEntity GetActiveItem() => ActiveItem;

			public void SetActiveItem(MapEntity entity) => ActiveItem = entity;
		}
	}
}
