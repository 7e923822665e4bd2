using System;
using System.Drawing;
using PenCaching;

namespace GraphicsScopes
{
    /// <summary>
    /// Rendering context holding the graphics surface, the dirty region and the pen and brush caches.
    /// </summary>
    public class GraphicsScope : IDisposable
    {
        /// <summary>
        /// Rectangle.Empty when built with the graphics-only constructor.
        /// </summary>
        private Rectangle bounds;
        /// <summary>
        /// The caller's Graphics; Dispose only drops this reference and never disposes the surface.
        /// </summary>
        private Graphics graphics;
        private PenCache pens;
        private BrushCache.BrushCache2 buffer;

        /// <summary>
        /// Initializes a new instance of the render info class.
        /// </summary>
        /// <param name="gfx">Graphics context to use for rendering.</param>
        public GraphicsScope(Graphics gfx)
        {
            graphics = gfx;
            bounds = Rectangle.Empty;
            // The two shorter constructors use 20 slots for each cache.
            pens = new PenCache(20);
            buffer = new BrushCache.BrushCache2(20);
        }

        /// <summary>
        /// Initializes a new instance of the render info class.
        /// </summary>
        /// <param name="gfx">Graphics context to use for rendering.</param>
        /// <param name="dirtyRect">Region on the control to invalidate.</param>
        public GraphicsScope(Graphics gfx, Rectangle dirtyRect)
        {
            graphics = gfx;
            bounds = dirtyRect;
            pens = new PenCache(20);
            buffer = new BrushCache.BrushCache2(20);
        }

        /// <summary>
        /// Initializes a new instance of the render info class.
        /// </summary>
        /// <param name="gfx">Graphics context to use for rendering.</param>
        /// <param name="dirtyRect">Region on the control to invalidate.</param>
        /// <param name="penCacheSize">Number of pens in the pen cache.</param>
        /// <param name="brushCacheSize">Number of brushes in the brush cache.</param>
        public GraphicsScope(Graphics gfx, Rectangle dirtyRect, int penCacheSize, int brushCacheSize)
        {
            graphics = gfx;
            bounds = dirtyRect;
            pens = new PenCache(penCacheSize);
            buffer = new BrushCache.BrushCache2(brushCacheSize);
        }

        /// <summary>
        /// Retrieves the area on the control to invalidate.
        /// </summary>
        public Rectangle Bounds() => bounds;

        /// <summary>
        /// Gets the graphics context to use in this renderer.
        /// </summary>
        public Graphics Graphics() => graphics;

        /// <summary>
        /// Retrieves the pen cache.
        /// </summary>
        public PenCache Pens() => pens;

        /// <summary>
        /// Retrieves the brush cache.
        /// </summary>
        public BrushCache.BrushCache2 Buffer() => buffer;

        /// <summary>
        /// Disposes the render info object and its caches.
        /// </summary>
        public void Dispose()
        {
            // Calling Dispose twice passes null to DisposePens, whose cast then yields null and
            // the call throws NullReferenceException.
            DisposePens(pens);
            pens = null;
            DisposeBuffer(buffer);
            buffer = null;
            // Bounds stays readable after Dispose, while Graphics, Pens and Buffer return null.
            graphics = null;
        }

        internal static void DisposePens(object penCache) => ((PenCache)penCache).Dispose();

        internal static void DisposeBuffer(object brushCache) => ((BrushCache.BrushCache2)brushCache).Dispose();
    }
}
