namespace Elements
{
    using System.Collections.Generic;
    
    
    public partial class ElementContainer : global::Styles2.LabelElement
    {
        
        public static readonly object Instance4 = new ElementContainer();
        
        private object host;
        
        protected override void PrepareView(CellEvents.CellReference reference)
        {
            base.PrepareView(reference);
            this.PrepareElements(reference);
        }
        
        /// <summary>
        /// The attached Host is listed before the base elements so it comes first. A null Host is
        /// skipped rather than yielded.
        /// </summary>
        protected override IEnumerable<global::Drawing.Anchoring.CellValue> GetElements()
        {
            if ((this.Host != null))
            {
                // Host is typed as IStyledItem, so this cast to CellValue fails at run time if
                // the assigned object is not also a CellValue.
                yield return ((global::Drawing.Anchoring.CellValue)(this.Host));
            }
            foreach (global::Drawing.Anchoring.CellValue element in base.GetElements())
            {
                yield return element;
            }
        }
        
        public App.Styling.IStyledItem Host
        {
            get
            {
                return ((App.Styling.IStyledItem)(this.host));
            }
            set
            {
                this.host = value;
            }
        }
        
        /// <summary>
        /// Only MouseCell is tested here, so this view has just two states, Outside and Inside.
        /// Host must be non-null when this runs.
        /// </summary>
        protected virtual void PrepareElements(CellEvents.CellReference reference)
        {
            RangeModel.TextRange range = reference.GetCellRange();
            if ((range.ContainsPosition(((GridControls.GridBase2)(reference.Grid)).MouseCell) 
                        == false))
            {
                this.Host.Style = global::ButtonState2.Outside;
                return;
            }
            this.Host.Style = global::ButtonState2.Inside;
        }
        
        /// <summary>
        /// Creates a duplicate of this object.
        /// </summary>
        public override object Clone()
        {
            return new ElementContainer(this);
        }
        public ElementContainer()
        {
        }

        public ElementContainer(ElementContainer other) : base(other)
        {
        	host = other.host;
        }
    }
}
