/*
 * Lists objects of one chosen type in a grid sheet, with a header row of property names and one
 * editable row per object. Setting Type builds parallel arrays of browsable properties and their
 * value editors, and Populate then fills the grid from the Variables list through SetRow and
 * BindCell. Each button handler keeps the item list and the grid rows in step and raises
 * ListChanged, as do edits to any bound cell. Type must be set before Populate, and Populate
 * before the buttons are used.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using App.Grid2;
using CellAddressing;
using Editors;
using Events.CancelableValue;
using Events.Value;
using InteractiveControls;
using TypeEditing;
using EditingOptions;
using GridSheets;

namespace VariableUi
{
	/// <summary>
	/// Shows a list of objects in a grid, one column per browsable property.
	/// </summary>
	public class QueryVarControl : System.Windows.Forms.UserControl
	{
		System.ComponentModel.Container components = null;
        private GridSheet panel;
        /// <summary>
        /// Its Click removes the selected item, and it is enabled only after the grid position has
        /// changed.
        /// </summary>
        private System.Windows.Forms.Button b_set;
        private System.Windows.Forms.Button b_left;
        private System.Windows.Forms.Button b_right;
        /// <summary>
        /// Despite its name, its Click adds a new item at the end.
        /// </summary>
        private System.Windows.Forms.Button b_sort;
        private System.Windows.Forms.Button b_query;

	    public QueryVarControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// These handlers disable the remove and move buttons while the position is changing
			// and enable them once it has changed.
			panel.Host.PositionChanging += Host_PositionChanging;
			panel.Host.PositionChanged += Host_PositionChanged;
			panel.Host.SetMode(default(EditingControl));
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent(){
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(QueryVarControl));
            this.panel = new GridSheet();
            this.b_left = new System.Windows.Forms.Button();
            this.b_right = new System.Windows.Forms.Button();
            this.b_set = new System.Windows.Forms.Button();
            this.b_sort = new System.Windows.Forms.Button();
            this.b_query = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel.AutoSizeSuspended = false;
            this.panel.AutoSizeRows = false;
            this.panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel.LockScroll = false;
            this.panel.Location = new System.Drawing.Point(4, 32);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(332, 216);
            this.panel.DisplayMode = (ControlFlags.CellEditor)2032;
            this.panel.TabIndex = 0;
            // 
            // b_set
            // 
            this.b_set.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.b_set.Enabled = false;
            this.b_set.Image = ((System.Drawing.Image)(resources.GetObject("b_set.Image")));
            this.b_set.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.b_set.Location = new System.Drawing.Point(220, 4);
            this.b_set.Name = "b_set";
            this.b_set.Size = new System.Drawing.Size(24, 23);
            this.b_set.TabIndex = 3;
            this.b_set.Click += new System.EventHandler(this.Frm_onRemove);
            // 
            // b_sort
            // 
            this.b_sort.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.b_sort.Image = ((System.Drawing.Image)(resources.GetObject("b_sort.Image")));
            this.b_sort.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.b_sort.Location = new System.Drawing.Point(192, 4);
            this.b_sort.Name = "b_sort";
            this.b_sort.Size = new System.Drawing.Size(24, 23);
            this.b_sort.TabIndex = 4;
            this.b_sort.Click += new System.EventHandler(this.Frm_onAdd);
            // 
            // b_left
            // 
            this.b_left.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.b_left.Enabled = false;
            this.b_left.Image = ((System.Drawing.Image)(resources.GetObject("b_left.Image")));
            this.b_left.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.b_left.Location = new System.Drawing.Point(312, 4);
            this.b_left.Name = "b_left";
            this.b_left.Size = new System.Drawing.Size(24, 23);
            this.b_left.TabIndex = 1;
            this.b_left.Click += new System.EventHandler(this.Frm_onDown);
            // 
            // b_right
            // 
            this.b_right.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.b_right.Enabled = false;
            this.b_right.Image = ((System.Drawing.Image)(resources.GetObject("b_right.Image")));
            this.b_right.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.b_right.Location = new System.Drawing.Point(284, 4);
            this.b_right.Name = "b_right";
            this.b_right.Size = new System.Drawing.Size(24, 23);
            this.b_right.TabIndex = 2;
            this.b_right.Click += new System.EventHandler(this.Frm_onUp);
            // 
            // b_query
            // 
            this.b_query.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.b_query.Image = ((System.Drawing.Image)(resources.GetObject("b_query.Image")));
            this.b_query.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.b_query.Location = new System.Drawing.Point(252, 4);
            this.b_query.Name = "b_query";
            this.b_query.Size = new System.Drawing.Size(24, 23);
            this.b_query.TabIndex = 5;
            this.b_query.Click += new System.EventHandler(this.Frm_onRefresh);
            // 
            // VarControl
            // 
            this.Controls.Add(this.b_query);
            this.Controls.Add(this.b_sort);
            this.Controls.Add(this.b_set);
            this.Controls.Add(this.b_right);
            this.Controls.Add(this.b_left);
            this.Controls.Add(this.panel);
            this.Name = "VarControl";
            this.Size = new System.Drawing.Size(340, 252);
            this.ResumeLayout(false);
        }
		#endregion
/// <summary>
/// Indexes match hidden_properties: editor i belongs to property i, and Populate rejects arrays of
/// different length.
/// </summary>
private ValueEditorControl[] hidden_list; // Value editors, one per listed property 
private Type hidden_type; // Type of listed items 
/// <summary>
/// Grid row k + 1 holds item k, because row 0 is the header.
/// </summary>
private ArrayList hidden_rows; // The listed items 
private PropertyInfo[] hidden_properties; // Array of properties for the listed item 

        public event System.EventHandler ListChanged;

private void createPropertyTable()
{
// With no type the editors are cleared, and Populate will throw until a type is set.
if(hidden_type==null)
{
hidden_list = null; 
return;
}

PropertyInfo[] prop = hidden_type.GetProperties(); 

// Iterate through the list to check what properties we want to include. It checks 
// if the BrowsableAttribute is set and if not uses default values. 
ArrayList props = new ArrayList(); 
foreach (PropertyInfo p in prop) {
    AttributeCollection attrib = TypeDescriptor.GetProperties(hidden_type)[p.Name].Attributes; 
    // The attribute collection returns the default attribute when the property has none, and that
    // default is Yes, so unmarked properties are kept.
    if (!attrib[typeof(BrowsableAttribute)].Equals(BrowsableAttribute.Yes))
        continue; 
            
    props.Add(p); 
} 

// Convert the arraylist to an array 
hidden_list = new ValueEditorControl[props.Count]; 
hidden_properties = new PropertyInfo[props.Count]; 
int pos = 0; 
foreach (PropertyInfo p in props) { 
    hidden_properties[pos] = p; 
    // The resolver may return null for a type it has no editor for; read-only properties get an
    // editor that does not allow editing.
    hidden_list[pos] = EditorResolver.ResolveEditor(p.PropertyType); 
    if (hidden_list[pos] != null) 
        hidden_list[pos].SetEditable(p.CanWrite); 
    pos++; 
}    
}

/// <summary>
/// Fills the grid with a header of property names and one row per listed item.
/// </summary>
public void Populate()
{
    if(hidden_type==null)
        throw new ApplicationException("No item type has been set.");
    if(hidden_rows==null)
        hidden_rows = new ArrayList();
    // The two arrays can drift apart because FilderProperties and VariableFilters replace them
    // separately.
    if(hidden_properties.Length != hidden_list.Length)
        throw new ApplicationException("The number of properties and editors differ.");

    // LeftColumn is used here as the first item row, so row 0 is free for the header; for example,
    // 3 items and 2 properties give a grid of 4 rows by 2 columns.
    panel.LeftColumn = 1;
    panel.TopRow = 0;
    panel.SetDimensions(hidden_rows.Count + panel.LeftColumn, hidden_properties.Length + panel.TopRow);
    for(int i = 0; i < hidden_properties.Length; i++)
    {
        GridPresenter header = new GridPresenter(hidden_properties[i].Name);
        panel.SetCell(0, i + panel.TopRow, header);
        header.ProcessOtherFlags(false);
    }
    for(int i = 0; i < hidden_rows.Count; i++)
    {
        SetRow(i + panel.LeftColumn, hidden_rows[i]);
    }
    panel.AutoSizeSuspended = true;
    panel.AutoSizeCells();
}

// Fill one grid row with the property values of an item 
private void SetRow(int row, object item)
{
    for(int i = 0; i < hidden_properties.Length; i++)
    {
        BindCell(row, i + panel.TopRow, hidden_properties[i], hidden_list[i], item);
    }
    // The item is kept in the row Tag so the remove and move handlers can find it in hidden_rows
    // from a grid position.
    panel.Rows[row].Tag = item;
}

// Bind one cell to a property of an item 
private void BindCell(int row, int column, PropertyInfo property, ValueEditorControl editor, object item)
{
    // The cell starts with the property's current value, gets the column's editor as its
    // controller, and is bound to the property on this item.
    panel.SetCell(row, column, new GridModel.GridCell(property.GetValue(item, null)));
    panel.GetCell(row, column).SetController(editor);
    panel.GetCell(row, column).Subscribe(new Binding.PropertyBinding2(property, item));
    // A separate notifier per cell routes value changes to Cell_ValueChanged, so any edit raises
    // ListChanged.
    InteractiveControl notifier = new InteractiveControl();
    notifier.ValueChanged += Cell_ValueChanged;
    panel.GetCell(row, column).Subscribe(notifier);
}

public PropertyInfo[] FilderProperties { 
    get { return hidden_properties; } 
    set { hidden_properties = value; }
} 
public ValueEditorControl[] VariableFilters {
    get { return hidden_list; }
    set { hidden_list = value; }
}

private void Frm_onAdd(object sender, EventArgs e) {
    try{
        int row = panel.RowCount;
        panel.Rows.InsertRow(row);
        // The item type needs a public parameterless constructor; if it has none, the error dialog
        // below is shown.
        object item = Activator.CreateInstance(hidden_type);
        hidden_rows.Add(item);
        SetRow(row, item);
        OnListChanged(EventArgs.Empty);
    }
    catch(Exception ex)
    {
        ErrorDialogs.ExceptionDialog.ShowExceptionOwnedStatic(this, ex, "Could not add the item.");
    }
}

private void Frm_onRemove(object sender, EventArgs e) {
    try{
        GridPosition position = panel.Host.GetPosition();
        // A missing position or the header row (row 0) is ignored.
        if(position.IsEmpty() || position.GetRow() < panel.LeftColumn)
            return;
        // The item is removed from the list by the row Tag, and only then is its grid row dropped.
        hidden_rows.Remove(panel.Rows[position.GetRow()].Tag);
        panel.Rows.RemoveRowAt(position.GetRow());
        OnListChanged(EventArgs.Empty);
    }
    catch(Exception ex)
    {
        ErrorDialogs.ExceptionDialog.ShowExceptionOwnedStatic(this, ex, "Could not remove the item.");
    }
}

private void Frm_onRefresh(object sender, EventArgs e) {
    try
    {
        Populate();
    }
    catch(Exception ex)
    {
        ErrorDialogs.ExceptionDialog.ShowExceptionOwnedStatic(this, ex, "Could not fill the list.");
    }
}

private void Frm_onUp(object sender, System.EventArgs e)
{
    try{
        GridPosition position = panel.Host.GetPosition();
        // Row 1 is the first item, so it and the header cannot move up; for example, row 3 holds
        // list index 2, which is moved to index 1 while rows 3 and 2 are reordered and row 2 is
        // selected.
        if(position.IsEmpty() || position.GetRow() <= panel.LeftColumn)
            return;
        int row = position.GetRow();
        object item = panel.Rows[row].Tag;
        int index = hidden_rows.IndexOf(item);
        hidden_rows.Remove(item);
        hidden_rows.Insert(index - 1, item);
        panel.Rows.SortRange(row, row - 1);
        panel.Host.SelectRow(row - 1);
        OnListChanged(EventArgs.Empty);
    }
    catch(Exception ex)
    {
        ErrorDialogs.ExceptionDialog.ShowExceptionOwnedStatic(this, ex, "Could not move the item up.");
    }
}

private void Frm_onDown(object sender, System.EventArgs e) {
    try{
        GridPosition position = panel.Host.GetPosition();
        // The last grid row cannot move down; with a header and 3 items there are 4 rows, so row 3
        // is rejected.
        if(position.IsEmpty() || position.GetRow() < panel.LeftColumn || position.GetRow() >= panel.Rows.Count - 1)
            return;
        int row = position.GetRow();
        object item = panel.Rows[row].Tag;
        int index = hidden_rows.IndexOf(item);
        hidden_rows.Remove(item);
        hidden_rows.Insert(index + 1, item);
        panel.Rows.SortRange(row, row + 1);
        panel.Host.SelectRow(row + 1);
        OnListChanged(EventArgs.Empty);
    }
    catch(Exception ex)
    {
        ErrorDialogs.ExceptionDialog.ShowExceptionOwnedStatic(this, ex, "Could not move the item down.");
    }
}

private void Cell_ValueChanged(object sender, EventArgs e){
    OnListChanged(e); 
}

        [System.ComponentModel.Browsable(false)]
        public ArrayList Variables { get { return hidden_rows; } set { hidden_rows = value; } }
        [System.ComponentModel.Browsable(false)]
public Type Type 
{ 
	get 
	{ 
		return hidden_type; 
	} 
	set 
	{ 
		// Changing the type rebuilds the property and editor arrays but leaves the grid as it is
		// until Populate runs.
		hidden_type=value; 
		createPropertyTable();	
	} 
} 

        [System.ComponentModel.Browsable( false )]
        public bool AllowSort {
            get {
                return b_sort.Visible; 
            }
            set {
                b_sort.Visible = value;
            }
        }

        [System.ComponentModel.Browsable( false )]
        public bool AllowDisplaying { 
		get 
		{ 
			return b_right.Visible; 
		} 
		set 
		{ 
			// Both move buttons are shown or hidden together.
			b_right.Visible = value;
			b_left.Visible = value;
		} 
        }

/// <summary>
/// Shows or hides the button that refills the grid through Populate.
/// </summary>
public bool QueryButton {
    get { return b_query.Visible; }
    set { b_query.Visible = value; }
}
/// <summary>
/// Shows or hides the button that removes the selected item.
/// </summary>
public bool SetButton {
    get { return b_set.Visible; }
    set { b_set.Visible = value; }
}

private void Host_PositionChanging(object sender, CancelableValueEventArgs e)
{
    this.b_left.Enabled = false;
    this.b_right.Enabled = false;
    this.b_set.Enabled = false;
}
private void Host_PositionChanged(object sender, ValueEventArgs e)
{
    this.b_left.Enabled = true;
    this.b_right.Enabled = true;
    this.b_set.Enabled = true;
}

        /// <summary>
        /// Raised after an add, remove or move, and after any cell value change.
        /// </summary>
        protected virtual void OnListChanged(System.EventArgs e) {  if(ListChanged!=null)ListChanged(this,e); }
    }
}
