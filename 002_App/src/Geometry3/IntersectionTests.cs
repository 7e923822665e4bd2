namespace Geometry3 {
    using SlimDX;
    using System.Runtime.CompilerServices;

    internal static class IntersectionTests {
        /// <summary>
        /// Intersects the segment origin + direction * t, with t between 0 and 1, with the plane given by its normal and distance.
        /// </summary>
        /// <returns>the kind of intersection found</returns>
        /// <param name="normal">The plane normal.</param>
        /// <param name="origin">The start of the segment.</param>
        /// <param name="direction">The segment from its start to its end.</param>
        /// <param name="distance">The plane distance.</param>
        /// <param name="hit">The intersection point, if any.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IntersectionResult IntersectPlane(Vector3 normal, Vector3 origin, Vector3 direction, float distance,
            out Vector3 hit) {
            hit = default(Vector3);
            var denominator = Dot(normal, direction);
            // Directions within 1E-05 of the plane (by dot product with the normal) count as
            // parallel, so the division below never uses a near-zero denominator.
            if (denominator < 1E-05f && denominator > -1E-05f)
                return IntersectionResult.Parallel;
            // Solves Dot(normal, origin + t * direction) + distance = 0. For example, normal
            // (0,1,0), distance -2, origin y 0 and direction (0,4,0) give t = -(-2 + 0) / 4 = 0.5,
            // so the hit is at y 2.
            var t = -(distance + Dot(normal, origin)) / denominator;
            // The -1E-08 tolerance keeps a segment that starts on the plane from being rejected by
            // rounding. Beyond t = 1 the plane lies past the segment's end.
            if ((t < -1E-08f) || (t > 1f))
                return IntersectionResult.OutOfRange;
            hit = Add(origin, Scale(t, direction));
            return IntersectionResult.Intersecting;
        }

        /// <summary>
        /// Intersects the segment from start to end with the triangle v0 v1 v2 and tests whether the hit lies inside it.
        /// </summary>
        /// <returns>the kind of intersection found</returns>
        /// <param name="start">The start of the segment.</param>
        /// <param name="end">The end of the segment.</param>
        /// <param name="v0">The first corner.</param>
        /// <param name="v1">The second corner.</param>
        /// <param name="v2">The third corner.</param>
        /// <param name="hit">The intersection point with the triangle's plane, if any.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IntersectionResult ClassifyPointInTriangle(Vector3 start, Vector3 end, Vector3 v0, Vector3 v1, Vector3 v2,
            out Vector3 hit) {
            var edge1 = Subtract(v1, v0);
            var edge2 = Subtract(v2, v0);
            var normal = Normalize(Cross(edge1, edge2));
            // Chosen so that Dot(normal, v0) + distance is 0, which places v0 on the plane that
            // IntersectPlane solves against.
            var distance = -Dot(normal, v0);

            var result = IntersectPlane(normal, start, Subtract(end, start), distance, out hit);
            if (result != IntersectionResult.Intersecting) return result;
            // Each edge test uses only X and Z, so the containment check works in the XZ
            // projection. A side of 0, with the hit on an edge, still counts as inside. Which
            // triangles pass depends on the winding of v0, v1, v2.
            float side;
            side = (hit.Z - v0.Z) * (v1.X - v0.X) - (hit.X - v0.X) * (v1.Z - v0.Z);
            if (side < 0f)
                return IntersectionResult.Outside;
            side = (hit.Z - v1.Z) * (v2.X - v1.X) - (hit.X - v1.X) * (v2.Z - v1.Z);
            if (side < 0f)
                return IntersectionResult.Outside;
            side = (hit.Z - v2.Z) * (v0.X - v2.X) - (hit.X - v2.X) * (v0.Z - v2.Z);
            if (side < 0f)
                return IntersectionResult.Outside;
            return IntersectionResult.Intersecting;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float Dot(Vector3 a, Vector3 b) => Vector3.Dot(a, b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Vector3 Scale(float a, Vector3 b) => a * b;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Vector3 Add(Vector3 a, Vector3 b) => a + b;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Vector3 Subtract(Vector3 a, Vector3 b) => a - b;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Vector3 Cross(Vector3 a, Vector3 b) => Vector3.Cross(a, b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Vector3 Normalize(Vector3 a) => Vector3.Normalize(a);
    }
}
