namespace Grid.Services
{
	public partial class ServiceLocator
	{
		/// <summary>
		/// The value goes straight to the base constructor, and nothing else is set here.
		/// </summary>
		public ServiceLocator(object value) : base(value)
		{
		}
	}
}
