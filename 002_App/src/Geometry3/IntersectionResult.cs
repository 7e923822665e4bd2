namespace Geometry3
{
    /// <summary>
    /// What IntersectionTests found for a segment against a plane or a triangle.
    /// </summary>
    internal enum IntersectionResult
    {
        Intersecting,
        Parallel,
        OutOfRange,
        Outside
    }
}
