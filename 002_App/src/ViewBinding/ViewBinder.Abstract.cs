using System.Windows.Forms;
using Views2;
using Bindings2;

namespace ViewBinding
{
    /// <summary>
    /// Abstract base with no members of its own; all behaviour comes from ModelViewBinding.
    /// </summary>
    public abstract partial class ViewBinder : global::Bindings2.ModelViewBinding
    {
    }
}
