// A stand-in for the SlimDX Direct3D 9 library: a row-major 4x4 matrix (row vectors, as Direct3D
// uses them) that computes for real.
using System;

namespace SlimDX
{
    [Serializable]
    public struct Matrix : IEquatable<Matrix>
    {
        public float M11, M12, M13, M14;
        public float M21, M22, M23, M24;
        public float M31, M32, M33, M34;
        public float M41, M42, M43, M44;

        public static Matrix Identity => new Matrix { M11 = 1f, M22 = 1f, M33 = 1f, M44 = 1f };

        float[] ToArray() => new[] { M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44 };

        static Matrix FromArray(float[] m) => new Matrix
        {
            M11 = m[0], M12 = m[1], M13 = m[2], M14 = m[3],
            M21 = m[4], M22 = m[5], M23 = m[6], M24 = m[7],
            M31 = m[8], M32 = m[9], M33 = m[10], M34 = m[11],
            M41 = m[12], M42 = m[13], M43 = m[14], M44 = m[15]
        };

        /// <summary>A left-handed view matrix looking from eye at target.</summary>
        public static Matrix LookAtLH(Vector3 eye, Vector3 target, Vector3 up)
        {
            Vector3 zAxis = Vector3.Normalize(target - eye);
            Vector3 xAxis = Vector3.Normalize(Vector3.Cross(up, zAxis));
            Vector3 yAxis = Vector3.Cross(zAxis, xAxis);
            return new Matrix
            {
                M11 = xAxis.X, M12 = yAxis.X, M13 = zAxis.X,
                M21 = xAxis.Y, M22 = yAxis.Y, M23 = zAxis.Y,
                M31 = xAxis.Z, M32 = yAxis.Z, M33 = zAxis.Z,
                M41 = -Vector3.Dot(xAxis, eye), M42 = -Vector3.Dot(yAxis, eye), M43 = -Vector3.Dot(zAxis, eye),
                M44 = 1f
            };
        }

        /// <summary>A left-handed perspective projection from a vertical field of view in radians.</summary>
        public static Matrix PerspectiveFovLH(float fov, float aspect, float znear, float zfar)
        {
            float yScale = (float)(1.0 / Math.Tan(fov * 0.5));
            float xScale = yScale / aspect;
            return new Matrix
            {
                M11 = xScale,
                M22 = yScale,
                M33 = zfar / (zfar - znear),
                M34 = 1f,
                M43 = -znear * zfar / (zfar - znear)
            };
        }

        public static Matrix RotationX(float angle)
        {
            float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
            Matrix result = Identity;
            result.M22 = cos; result.M23 = sin;
            result.M32 = -sin; result.M33 = cos;
            return result;
        }

        public static Matrix RotationY(float angle)
        {
            float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
            Matrix result = Identity;
            result.M11 = cos; result.M13 = -sin;
            result.M31 = sin; result.M33 = cos;
            return result;
        }

        public static Matrix RotationZ(float angle)
        {
            float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
            Matrix result = Identity;
            result.M11 = cos; result.M12 = sin;
            result.M21 = -sin; result.M22 = cos;
            return result;
        }

        public static Matrix Translation(float x, float y, float z)
        {
            Matrix result = Identity;
            result.M41 = x; result.M42 = y; result.M43 = z;
            return result;
        }

        public static Matrix Translation(Vector3 amount) => Translation(amount.X, amount.Y, amount.Z);

        public static Matrix Multiply(Matrix left, Matrix right)
        {
            float[] a = left.ToArray(), b = right.ToArray(), r = new float[16];
            for (int row = 0; row < 4; row++)
                for (int column = 0; column < 4; column++)
                {
                    float sum = 0f;
                    for (int k = 0; k < 4; k++)
                        sum += a[row * 4 + k] * b[k * 4 + column];
                    r[row * 4 + column] = sum;
                }
            return FromArray(r);
        }

        /// <summary>The inverse by Gauss-Jordan elimination; a singular matrix gives all zeros.</summary>
        public static Matrix Invert(Matrix matrix)
        {
            double[,] m = new double[4, 8];
            float[] source = matrix.ToArray();
            for (int row = 0; row < 4; row++)
            {
                for (int column = 0; column < 4; column++)
                    m[row, column] = source[row * 4 + column];
                m[row, row + 4] = 1.0;
            }
            for (int column = 0; column < 4; column++)
            {
                int pivot = column;
                for (int row = column + 1; row < 4; row++)
                    if (Math.Abs(m[row, column]) > Math.Abs(m[pivot, column]))
                        pivot = row;
                if (m[pivot, column] == 0.0)
                    return new Matrix();
                for (int k = 0; k < 8; k++)
                {
                    double swap = m[column, k];
                    m[column, k] = m[pivot, k];
                    m[pivot, k] = swap;
                }
                double divisor = m[column, column];
                for (int k = 0; k < 8; k++)
                    m[column, k] /= divisor;
                for (int row = 0; row < 4; row++)
                {
                    if (row == column)
                        continue;
                    double factor = m[row, column];
                    for (int k = 0; k < 8; k++)
                        m[row, k] -= factor * m[column, k];
                }
            }
            float[] result = new float[16];
            for (int row = 0; row < 4; row++)
                for (int column = 0; column < 4; column++)
                    result[row * 4 + column] = (float)m[row, column + 4];
            return FromArray(result);
        }

        public static Matrix operator *(Matrix left, Matrix right) => Multiply(left, right);

        public static bool operator ==(Matrix left, Matrix right) => left.Equals(right);

        public static bool operator !=(Matrix left, Matrix right) => !left.Equals(right);

        public bool Equals(Matrix other)
        {
            float[] a = ToArray(), b = other.ToArray();
            for (int i = 0; i < 16; i++)
                if (a[i] != b[i])
                    return false;
            return true;
        }

        public override bool Equals(object obj) => obj is Matrix other && Equals(other);

        public override int GetHashCode()
        {
            int hash = 17;
            foreach (float value in ToArray())
                hash = hash * 31 + value.GetHashCode();
            return hash;
        }
    }
}
