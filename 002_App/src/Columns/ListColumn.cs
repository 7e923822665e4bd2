using System.Drawing;
using System.Windows.Forms;
using App.Grid;
using Delegates.Accessors;
using PathAccess;
using Rendering.ListView;

namespace Columns
{
    /// <summary>
    /// A column of an object list: it reads its cell value from the row's object through its
    /// getter, or else through the property path in its aspect name, and shows it as text.
    /// </summary>
    public class ListColumn : ColumnHeader
    {
        private string aspectName;
        private PathResolver aspectResolver;

        public ListColumn()
        {
        }

        public ListColumn(string title, string aspectName)
        {
            Text = title;
            AspectPath = aspectName;
        }

        /// <summary>The property path read from each row's object when there is no getter.</summary>
        public string AspectPath
        {
            get { return aspectName; }
            set
            {
                aspectName = value;
                aspectResolver = string.IsNullOrEmpty(value) ? null : new PathResolver(value);
            }
        }

        public string AspectName { get { return AspectPath; } set { AspectPath = value; } }

        /// <summary>Reads the cell value from the row's object; it takes the aspect name's place.</summary>
        public RowValueGetter ValueGetter { get; set; }

        public RowValueGetter AspectGetter { get { return ValueGetter; } set { ValueGetter = value; } }

        /// <summary>Gives the image of a row's cell: an image index, key or image.</summary>
        public ColumnFilter ImageGetter { get; set; }

        /// <summary>Whether a click on the header sorts the rows by this column.</summary>
        public bool IsSortable { get; set; } = true;

        public bool Sortable { get { return IsSortable; } set { IsSortable = value; } }

        public new int Width { get { return base.Width; } set { base.Width = value; } }

        public int ColumnWidth { get { return Width; } set { Width = value; } }

        public HorizontalAlignment sfaBLVvnmcv { get; set; }

        public bool IsVisible { get; set; } = true;

        public bool IsCheckable { get; set; } = true;

        public bool IsEnabled { get; set; } = true;

        /// <summary>Draws the cells of this column instead of the list.</summary>
        public ItemRenderer Renderer { get; set; }

        public bool IsOwnerDrawn { get; set; }

        public Rectangle? CellPadding { get; set; }

        public void ApplyCellPadding(Rectangle? padding)
        {
            CellPadding = padding;
        }

        public void SetCellPadding(Rectangle? padding)
        {
            CellPadding = padding;
        }

        /// <summary>The cell value of this row's object.</summary>
        public object GetCellValue(object rowObject)
        {
            if (ValueGetter != null)
                return ValueGetter(rowObject);
            if (aspectResolver != null && rowObject != null)
                return aspectResolver.GetValue(rowObject);
            return null;
        }

        public object GetValue(object rowObject)
        {
            return GetCellValue(rowObject);
        }

        /// <summary>The cell text of this row's object; a missing value gives empty text.</summary>
        public string GetStringValue(object rowObject)
        {
            object value = GetCellValue(rowObject);
            return value == null ? "" : value.ToString();
        }

        /// <summary>The caption of one of this column's group keys: the key as text; no key gives null.</summary>
        public string GetGroupTitle(object key)
        {
            return key == null ? null : key.ToString();
        }

        /// <summary>The image the image getter gives for this row's object, or null.</summary>
        public object GetImage(object rowObject)
        {
            return ImageGetter == null ? null : ImageGetter(rowObject);
        }
    }
}
