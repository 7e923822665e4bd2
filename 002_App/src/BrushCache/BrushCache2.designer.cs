namespace BrushCache {
    using System;
    using System.Runtime.CompilerServices;
    using System.Collections.Generic;
    using System.Drawing;
    
    
    public class BrushCache2 : IDisposable {
        
        private object brushes;
        
        private object colors;
        
        private List<SolidBrush> extraBrushes;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BrushCache2(int a) {
            this.extraBrushes = new System.Collections.Generic.List<SolidBrush>();
            this.brushes = new SolidBrush[a];
            this.colors = new Color[a];
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SolidBrush GetBrush(Color a) {
            SolidBrush[] cachedBrushes = (SolidBrush[])this.brushes;
            Color[] cachedColors = (Color[])this.colors;
            for (int b = 0; b < cachedBrushes.Length; b = checked(b + 1)) {
                if (cachedBrushes[b] == null) {
                    SolidBrush c = new SolidBrush(a);
                    cachedBrushes[b] = c;
                    cachedColors[b] = a;
                    return c;
                }
                if (cachedColors[b].Equals((object)a)) {
                    return cachedBrushes[b];
                }
            }
            SolidBrush d = new SolidBrush(a);
            this.extraBrushes.Add(d);
            return d;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose() {
            SolidBrush[] cachedBrushes = (SolidBrush[])this.brushes;
            for (int a = 0; a < cachedBrushes.Length; a = checked(a + 1)) {
                if (cachedBrushes[a] != null) {
                    DisposeBrush(cachedBrushes[a]);
                    cachedBrushes[a] = null;
                }
            }
            foreach (SolidBrush b in this.extraBrushes) {
                DisposeBrush(b);
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeBrush(object a) {
            ((Brush)a).Dispose();
        }
    }
}
