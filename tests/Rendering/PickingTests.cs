using Geometry3;
using SlimDX;
using Xunit;

namespace Tests.Rendering
{
	public class PickingTests
	{
		[Fact]
		public void SegmentMeetsPlaneAtItsCrossing()
		{
			// Plane y = 2 (normal (0,1,0), d = -2, so n·p + d = 0); from (3,0,1) along (0,4,0) the
			// segment reaches y = 2 halfway, at (3,2,1).
			var result = IntersectionTests.IntersectPlane(new Vector3(0f, 1f, 0f), new Vector3(3f, 0f, 1f), new Vector3(0f, 4f, 0f), -2f, out Vector3 hit);

			Assert.Equal(IntersectionResult.Intersecting, result);
			Assert.Equal(new Vector3(3f, 2f, 1f), hit);
		}

		[Fact]
		public void SegmentAlongOrShortOfThePlaneDoesNotMeetIt()
		{
			var normal = new Vector3(0f, 1f, 0f);

			// The direction (5,0,5) is perpendicular to the normal, so the dot product is 0.
			Assert.Equal(IntersectionResult.Parallel,
				IntersectionTests.IntersectPlane(normal, new Vector3(0f, 1f, 0f), new Vector3(5f, 0f, 5f), -2f, out _));
			// From y = 0 the segment ends at y = 1, short of the plane; from y = 3 it moves away
			// from it.
			Assert.Equal(IntersectionResult.OutOfRange,
				IntersectionTests.IntersectPlane(normal, new Vector3(0f, 0f, 0f), new Vector3(0f, 1f, 0f), -2f, out _));
			Assert.Equal(IntersectionResult.OutOfRange,
				IntersectionTests.IntersectPlane(normal, new Vector3(0f, 3f, 0f), new Vector3(0f, 1f, 0f), -2f, out _));
		}

		[Fact]
		public void PickRayHitsTheTriangleUnderThePointAndMissesBesideIt()
		{
			var v0 = new Vector3(0f, 0f, 0f);
			var v1 = new Vector3(1f, 0f, 0f);
			var v2 = new Vector3(0f, 0f, 1f);

			// A vertical ray through (0.25, 0.25) in x and z lies inside the triangle, since x + z
			// ≤ 1; (0.9, 0.9) gives 1.8 and lies outside.
			var inside = IntersectionTests.ClassifyPointInTriangle(new Vector3(0.25f, 5f, 0.25f), new Vector3(0.25f, -5f, 0.25f), v0, v1, v2, out Vector3 hit);
			Assert.Equal(IntersectionResult.Intersecting, inside);
			Assert.Equal(0.25f, hit.X, 5);
			Assert.Equal(0f, hit.Y, 5);
			Assert.Equal(0.25f, hit.Z, 5);

			var outside = IntersectionTests.ClassifyPointInTriangle(new Vector3(0.9f, 5f, 0.9f), new Vector3(0.9f, -5f, 0.9f), v0, v1, v2, out _);
			Assert.Equal(IntersectionResult.Outside, outside);
		}
	}
}
