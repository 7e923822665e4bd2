/*
 * Declares an empty cell type that derives from GridModel.GridCell.
 */
using System.Windows.Forms;
using Bindings2;

namespace ViewAssignment
{
    public class ViewAssigner : global::GridModel.GridCell
    {
    }
}
