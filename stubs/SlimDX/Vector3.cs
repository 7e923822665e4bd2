// A stand-in for the SlimDX Direct3D 9 library: a three-component vector that computes for real.
using System;

namespace SlimDX
{
    [Serializable]
    public struct Vector3 : IEquatable<Vector3>
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public float Length() => (float)Math.Sqrt(X * X + Y * Y + Z * Z);

        public void Normalize()
        {
            float length = Length();
            if (length == 0f)
                return;
            float inverse = 1f / length;
            X *= inverse;
            Y *= inverse;
            Z *= inverse;
        }

        public static Vector3 Normalize(Vector3 vector)
        {
            vector.Normalize();
            return vector;
        }

        public static float Dot(Vector3 left, Vector3 right) => left.X * right.X + left.Y * right.Y + left.Z * right.Z;

        public static Vector3 Cross(Vector3 left, Vector3 right) => new Vector3(
            left.Y * right.Z - left.Z * right.Y,
            left.Z * right.X - left.X * right.Z,
            left.X * right.Y - left.Y * right.X);

        public static Vector3 Subtract(Vector3 left, Vector3 right) => left - right;

        /// <summary>Transforms the point by the matrix and divides by the resulting w.</summary>
        public static Vector3 TransformCoordinate(Vector3 coordinate, Matrix transform)
        {
            float x = coordinate.X * transform.M11 + coordinate.Y * transform.M21 + coordinate.Z * transform.M31 + transform.M41;
            float y = coordinate.X * transform.M12 + coordinate.Y * transform.M22 + coordinate.Z * transform.M32 + transform.M42;
            float z = coordinate.X * transform.M13 + coordinate.Y * transform.M23 + coordinate.Z * transform.M33 + transform.M43;
            float w = 1f / (coordinate.X * transform.M14 + coordinate.Y * transform.M24 + coordinate.Z * transform.M34 + transform.M44);
            return new Vector3(x * w, y * w, z * w);
        }

        /// <summary>Projects a point from object space into the given viewport.</summary>
        public static Vector3 Project(Vector3 vector, float x, float y, float width, float height, float minZ, float maxZ, Matrix worldViewProjection)
        {
            Vector3 v = TransformCoordinate(vector, worldViewProjection);
            return new Vector3((1f + v.X) * 0.5f * width + x, (1f - v.Y) * 0.5f * height + y, v.Z * (maxZ - minZ) + minZ);
        }

        /// <summary>Turns a viewport point (with depth) back into object space.</summary>
        public static Vector3 Unproject(Vector3 vector, float x, float y, float width, float height, float minZ, float maxZ, Matrix worldViewProjection)
        {
            Vector3 v = new Vector3(
                (vector.X - x) / width * 2f - 1f,
                -((vector.Y - y) / height * 2f - 1f),
                (vector.Z - minZ) / (maxZ - minZ));
            return TransformCoordinate(v, Matrix.Invert(worldViewProjection));
        }

        public static Vector3 operator +(Vector3 left, Vector3 right) => new Vector3(left.X + right.X, left.Y + right.Y, left.Z + right.Z);

        public static Vector3 operator -(Vector3 left, Vector3 right) => new Vector3(left.X - right.X, left.Y - right.Y, left.Z - right.Z);

        public static Vector3 operator *(Vector3 value, float scale) => new Vector3(value.X * scale, value.Y * scale, value.Z * scale);

        public static Vector3 operator *(float scale, Vector3 value) => value * scale;

        public static bool operator ==(Vector3 left, Vector3 right) => left.Equals(right);

        public static bool operator !=(Vector3 left, Vector3 right) => !left.Equals(right);

        public bool Equals(Vector3 other) => X == other.X && Y == other.Y && Z == other.Z;

        public override bool Equals(object obj) => obj is Vector3 other && Equals(other);

        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919);

        public override string ToString() => string.Format(System.Globalization.CultureInfo.CurrentCulture, "X:{0} Y:{1} Z:{2}", X, Y, Z);
    }
}
