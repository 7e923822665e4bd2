/*
 * Abstract model-view binding base with a helper that assigns a view to a binding's View property.
 */
namespace ViewBinding2
{
	public abstract class ViewBinder : Bindings2.ModelViewBinding
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetView(object binding, object view) => ((Bindings2.ModelViewBinding)binding).View = (Views2.ViewElement)view;
	}
}
