/*
 * Lays out a vertex as three position floats followed by a 32-bit ARGB colour, and reports the
 * matching Position | Diffuse vertex format.
 */
using SlimDX.Direct3D9;

namespace VertexData
{
    internal struct ColoredVertex
    {
        public float PositionX;
        public float PositionY;
        public float PositionZ;
        public int Argb;

        public static VertexFormat Format
        {
            get { return VertexFormat.Position | VertexFormat.Diffuse; }
        }

        public static VertexFormat GetFormat() => Format;
    }
}
