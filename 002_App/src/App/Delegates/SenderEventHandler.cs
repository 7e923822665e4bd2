namespace App.Delegates
{
	/// <summary>
	/// Raised by a control group with the member that caused it.
	/// </summary>
	public delegate void SenderEventHandler<T>(T sender);
}
