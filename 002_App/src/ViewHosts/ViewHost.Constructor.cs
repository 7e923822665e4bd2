namespace ViewHosts
{
	public partial class ViewHost
	{
		/// <summary>
		/// Hands value to the base constructor and adds nothing here.
		/// </summary>
		public ViewHost(object value) : base(value)
		{
		}
	}
}
