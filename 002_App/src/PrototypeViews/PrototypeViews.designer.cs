namespace PrototypeViews {
    using System;
    using System.Runtime.CompilerServices;
    using Views;
    using CellEvents;
    using ViewModels;
    
    
    [Serializable()]
    public partial class PrototypeView : StyledView {
        
        public static readonly object Instance3;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        static PrototypeView() {
            PrototypeView.Instance3 = new PrototypeView();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PrototypeView(PrototypeView a) : 
                base(((StyledView)(a))) {
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object Clone() {
            return new PrototypeView(this);
        }
        
        public ViewData Target {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ((ViewData)((object)(this.Host)));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                this.Host = value;
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void PrepareView(CellReference a) {
            base.PrepareView(a);
        }
    }
}
