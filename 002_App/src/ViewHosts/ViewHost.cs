/*
 * Grid cell subclass whose parameterless constructor passes null to its one-argument constructor,
 * plus a helper that sets a binding's View.
 */
namespace ViewHosts
{
	public partial class ViewHost : GridModel.GridCell
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ViewHost()
				: this((object)null)
		{
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetView(object binding, object view) => ((Bindings2.ModelViewBinding)binding).View = (Views2.ViewElement)view;
	}
}
