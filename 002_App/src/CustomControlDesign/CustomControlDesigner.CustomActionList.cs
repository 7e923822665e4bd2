using System.ComponentModel.Design;

namespace CustomControlDesign
{
    public partial class CustomControlDesigner
    {
        /// <summary>
        /// The loaded designer's first action list, shown under this designer: the same items,
        /// with this designer's component.
        /// </summary>
        private class CustomActionList : DesignerActionList
        {
            private readonly DesignerActionList wrapped;

            public CustomActionList(CustomControlDesigner designer, DesignerActionList wrapped) : base(designer.Component)
            {
                this.wrapped = wrapped;
            }

            public override DesignerActionItemCollection GetSortedActionItems()
            {
                return wrapped.GetSortedActionItems();
            }
        }
    }
}
