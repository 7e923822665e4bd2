/*
 * Orbits a camera around a target point using distance, azimuth and elevation, and writes the
 * result to the device. Each setter stores its value and then calls UpdateView. The constructor
 * does not, so the device's view stays as it was until a setter or UpdateView runs.
 */
using System;
using SlimDX;
using SlimDX.Direct3D9;

namespace Camera
{
    public class ViewCamera
    {
        readonly Device device;
        float distance;
        float azimuth;
        float elevation;
        Vector3 target;

        public ViewCamera(Device device)
        {
            distance = 10f;
            this.device = device;
        }

        public float GetDistance()
        {
            return distance;
        }

        public void SetDistance(float value)
        {
            distance = value; UpdateView();
        }

        public float GetAzimuth()
        {
            return azimuth;
        }

        public void SetAzimuth(float value)
        {
            azimuth = value;
            // Only values beyond one full turn are wrapped. The float remainder keeps the sign, so
            // 7 becomes about 0.717, -7 becomes about -0.717, and exactly 2π stays as given.
            if (value > 6.283185307179586 || value < -6.283185307179586)
            {
                azimuth = value % 6.2831855f;
            }
            UpdateView();
        }

        public float GetElevation()
        {
            return elevation;
        }

        public void SetElevation(float value)
        {
            elevation = value; UpdateView();
        }

        public Vector3 GetTarget()
        {
            return target;
        }

        public void SetTarget(Vector3 value)
        {
            target = value; UpdateView();
        }

        /// <summary>
        /// Elevation raises the eye along Y and azimuth turns it in the XZ plane: with azimuth 0,
        /// elevation 0 and distance 10, the eye sits at target plus (10, 0, 0).
        /// </summary>
        public Vector3 ComputePosition()
        {
            return new Vector3(target.X + (float)Math.Cos(elevation) * (float)Math.Cos(azimuth) * distance, target.Y + (float)Math.Sin(elevation) * distance, target.Z + (float)Math.Cos(elevation) * (float)Math.Sin(azimuth) * distance);
        }

        public void UpdateView()
        {
            // Left-handed look-at with world Y as up.
            device.SetTransform(TransformState.View, Matrix.LookAtLH(ComputePosition(), GetTarget(), new Vector3(0f, 1f, 0f)));
            // Resetting the world transform discards any world matrix set earlier on the device.
            device.SetTransform(TransformState.World, Matrix.Identity);
        }
    }
}
