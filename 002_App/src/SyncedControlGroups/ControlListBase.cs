using App.Delegates;

namespace SyncedControlGroups
{
	/// <summary>
	/// A group of controls kept in step, which raises Action with the member that changed.
	/// </summary>
	public interface ControlListBase<T>
	{
		event SenderEventHandler<T> Action;

		void AddControl(T control);

		void RemoveControl(T control);
	}
}
