using System;

namespace Controllers
{
	/// <summary>
	/// A controller attached to one object: it works on Controlled while Enabled, and raises
	/// ObjectChanged when it changes that object.
	/// </summary>
	public interface IController<T>
	{
		bool Enabled { get; set; }

		T Controlled { get; }

		event EventHandler ObjectChanged;

		void AttachTo(T item);
	}
}
