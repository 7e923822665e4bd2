// A stand-in for the SlimDX Direct3D 9 library: a floating-point ARGB colour that computes for real.
using System;
using System.Drawing;

namespace SlimDX
{
    [Serializable]
    public struct Color4 : IEquatable<Color4>
    {
        public float Alpha;
        public float Red;
        public float Green;
        public float Blue;

        /// <summary>Alpha comes first, then red, green and blue, each 0 to 1.</summary>
        public Color4(float alpha, float red, float green, float blue)
        {
            Alpha = alpha;
            Red = red;
            Green = green;
            Blue = blue;
        }

        public Color4(Color color)
            : this(color.A / 255f, color.R / 255f, color.G / 255f, color.B / 255f)
        {
        }

        /// <summary>Packs the colour as a 32-bit A8R8G8B8 value.</summary>
        public int ToArgb()
        {
            uint a = (uint)(Alpha * 255f) & 0xFF;
            uint r = (uint)(Red * 255f) & 0xFF;
            uint g = (uint)(Green * 255f) & 0xFF;
            uint b = (uint)(Blue * 255f) & 0xFF;
            return (int)(a << 24 | r << 16 | g << 8 | b);
        }

        public static implicit operator Color4(Color color) => new Color4(color);

        public static bool operator ==(Color4 left, Color4 right) => left.Equals(right);

        public static bool operator !=(Color4 left, Color4 right) => !left.Equals(right);

        public bool Equals(Color4 other) => Alpha == other.Alpha && Red == other.Red && Green == other.Green && Blue == other.Blue;

        public override bool Equals(object obj) => obj is Color4 other && Equals(other);

        public override int GetHashCode() => ToArgb();
    }
}
