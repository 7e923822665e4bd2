namespace Views
{
    using System;
    
    
    [System.SerializableAttribute()]
    public partial class StyledView : global::Styles2.LabelElement
    {
        
        public static App.Borders.CellBorder DefaultStyle;
        
        public static readonly object Instance2;
        
        static StyledView()
        {
            DefaultStyle = App.Borders.CellBorder.None;
            // Runs after DefaultStyle is assigned, so the shared instance is built once that
            // static is set.
            Instance2 = new StyledView();
        }
        
        public override object Clone()
        {
            return new StyledView(this);
        }
        
        public global::Styling.Items.IRenderable Host
        {
            get
            {
                return ((global::Styling.Items.IRenderable)((object)(base.GetValue())));
            }
            set
            {
                base.SetValue(value);
            }
        }
        
        /// <summary>
        /// Sets Host.Style from where the grid's positions fall in this cell's range, checking
        /// PressedCell before MouseCell. Host must be set before this runs, or the style
        /// assignment throws.
        /// </summary>
        protected override void PrepareView(CellEvents.CellReference reference)
        {
            base.PrepareView(reference);
            RangeModel.TextRange range = reference.GetCellRange();
            // Outside only when the range holds neither position, Partial when it holds
            // MouseCell but not PressedCell, Inside whenever it holds PressedCell.
            if ((range.ContainsPosition(((GridControls.GridBase2)(reference.Grid)).PressedCell) 
                        == false))
            {
                range = reference.GetCellRange();
                if ((range.ContainsPosition(((GridControls.GridBase2)(reference.Grid)).MouseCell) 
                            == false))
                {
                    this.Host.Style = global::ButtonStyle.Outside;
                }
                else
                {
                    this.Host.Style = global::ButtonStyle.Partial;
                }
                return;
            }
            this.Host.Style = global::ButtonStyle.Inside;
        }
        public StyledView()
        {
            Host = new global::VisualStyleButtons.VisualStyleButtonBackground();
            Border = DefaultStyle;
        }

        public StyledView(StyledView other) : base(other)
        {

        }
    }
}
