using System.Drawing;

namespace GraphicsToolkit
{
    internal static partial class GraphicsExtensions
    {
        private partial class FontMetricsProvider
        {
            /// <summary>
            /// Reads the font's metrics on the graphics' device context once.
            /// </summary>
            public FontMetricsProvider(System.Drawing.Graphics graphics, Font font)
            {
                textMetric = ReadTextMetrics(graphics, font);
            }
        }
    }
}
