using System;
using Camera;
using SlimDX;
using SlimDX.Direct3D9;
using Xunit;

namespace Tests.Rendering
{
	public class ViewCameraTests
	{
		static Device NewDevice() =>
			new Device(new Direct3D(), 0, DeviceType.Hardware, IntPtr.Zero, CreateFlags.HardwareVertexProcessing, new PresentParameters());

		[Fact]
		public void OrbitPutsTheCameraOnTheSphereAroundTheTarget()
		{
			var camera = new ViewCamera(NewDevice());
			camera.SetTarget(new Vector3(1f, 2f, 3f));

			// With the defaults shown here (distance 10, azimuth 0, elevation 0) the camera sits
			// at target + (10,0,0).
			AssertNear(new Vector3(11f, 2f, 3f), camera.ComputePosition());

			camera.SetAzimuth((float)(Math.PI / 2));
			// An azimuth of π/2 turns the camera to target + (0,0,10).
			AssertNear(new Vector3(1f, 2f, 13f), camera.ComputePosition());

			camera.SetElevation((float)(Math.PI / 6));
			camera.SetDistance(4f);
			// Elevation π/6 at distance 4: height 4·sin 30° = 2, and 4·cos 30° ≈ 3.46 along +Z.
			AssertNear(new Vector3(1f, 2f + 2f, 3f + 4f * (float)Math.Cos(Math.PI / 6)), camera.ComputePosition());
		}

		[Fact]
		public void ViewLooksFromTheCameraAtTheTarget()
		{
			var device = NewDevice();
			var camera = new ViewCamera(device);
			camera.SetAzimuth(0.7f);
			camera.SetElevation(0.4f);
			camera.SetDistance(6f);
			camera.SetTarget(new Vector3(16f, 5f, 16f));

			// SetTarget, called last, left the view matrix on the device.
			Matrix view = device.GetTransform(TransformState.View);
			// In view space the camera is the origin and the target lies straight ahead on +Z.
			AssertNear(new Vector3(0f, 0f, 0f), Vector3.TransformCoordinate(camera.ComputePosition(), view));
			AssertNear(new Vector3(0f, 0f, 6f), Vector3.TransformCoordinate(camera.GetTarget(), view));
			Assert.Equal(Matrix.Identity, device.GetTransform(TransformState.World));
		}

		[Fact]
		public void AzimuthWrapsOnlyPastAFullTurnAndKeepsItsSign()
		{
			var camera = new ViewCamera(NewDevice());

			// 6 is below 2π ≈ 6.283, so it is kept as given.
			camera.SetAzimuth(6f);
			Assert.Equal(6f, camera.GetAzimuth());

			camera.SetAzimuth(7f);
			// 7 wraps to 7 − 2π ≈ 0.717, and −7 to ≈ −0.717 with its sign kept.
			Assert.Equal(7f - 2f * (float)Math.PI, camera.GetAzimuth(), 4);

			camera.SetAzimuth(-7f);
			Assert.Equal(-7f + 2f * (float)Math.PI, camera.GetAzimuth(), 4);
		}

		static void AssertNear(Vector3 expected, Vector3 actual)
		{
			Assert.Equal(expected.X, actual.X, 3);
			Assert.Equal(expected.Y, actual.Y, 3);
			Assert.Equal(expected.Z, actual.Z, 3);
		}
	}
}
