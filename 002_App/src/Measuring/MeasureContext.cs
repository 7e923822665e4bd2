using System;
using System.Drawing;
using System.Windows.Forms;
using GraphicsScopes;

namespace Measuring
{
    /// <summary>
    /// The graphics surface that drawing elements measure their content on: the scope's surface
    /// while painting, or one made for a control (and released on Dispose) outside painting.
    /// </summary>
    public class MeasureContext : IDisposable
    {
        private Graphics graphics;
        private bool ownsGraphics;

        public MeasureContext(GraphicsScope scope)
        {
            graphics = scope.Graphics();
        }

        public MeasureContext(Control control)
        {
            graphics = control.CreateGraphics();
            ownsGraphics = true;
        }

        public MeasureContext(Graphics graphics)
        {
            this.graphics = graphics;
        }

        public Graphics Graphics() => graphics;

        public Graphics GetGraphics() => graphics;

        public IDeviceContext GetDeviceContext() => graphics;

        public void Dispose()
        {
            if (ownsGraphics && graphics != null)
            {
                graphics.Dispose();
            }
            graphics = null;
            ownsGraphics = false;
        }
    }
}
