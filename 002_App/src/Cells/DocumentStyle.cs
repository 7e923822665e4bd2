using System.Windows.Forms;

namespace Cells
{
    /// <summary>One cell of an object list's row: its text and the value it was made from.</summary>
    public class DocumentStyle : ListViewItem.ListViewSubItem
    {
        private object modelValue;

        public DocumentStyle()
        {
        }

        public DocumentStyle(object modelValue, string text)
        {
            this.modelValue = modelValue;
            Text = text;
        }

        /// <summary>The value the cell shows.</summary>
        public object GetModelValue()
        {
            return modelValue;
        }
    }
}
