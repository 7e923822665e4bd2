namespace Charting
{
	/// <summary>
	/// An add-in of the 2D view; InitializeExtensions starts each one.
	/// </summary>
	public interface IControlExtension
	{
		void Initialize();
	}
}
