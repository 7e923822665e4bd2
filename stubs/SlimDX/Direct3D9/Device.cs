// A stand-in for the SlimDX Direct3D 9 library: a device that can always be created, keeps the
// state it is given (transforms, vertex format, shaders) and draws nothing.
using System;
using System.Collections.Generic;

namespace SlimDX.Direct3D9
{
    public class Device : ComObject
    {
        readonly Dictionary<TransformState, Matrix> transforms = new Dictionary<TransformState, Matrix>();

        public Device(Direct3D direct3D, int adapter, DeviceType deviceType, IntPtr controlHandle, CreateFlags createFlags, params PresentParameters[] presentParameters)
        {
        }

        public VertexFormat VertexFormat { get; set; }

        public VertexShader VertexShader { get; set; }

        public PixelShader PixelShader { get; set; }

        /// <summary>
        /// Always Success here, so a lost device never shows, unlike Direct3D, which reports
        /// DeviceLost or DeviceNotReset.
        /// </summary>
        public Result TestCooperativeLevel() => ResultCode.Success;

        public Result Reset(params PresentParameters[] presentParameters) => ResultCode.Success;

        public Result Clear(ClearFlags clearFlags, Color4 color, float zdepth, int stencil) => ResultCode.Success;

        public Result BeginScene() => ResultCode.Success;

        public Result EndScene() => ResultCode.Success;

        public Result Present() => ResultCode.Success;

        public Result SetRenderState(RenderState state, bool value) => ResultCode.Success;

        public Result SetRenderState(RenderState state, int value) => ResultCode.Success;

        public Result SetTransform(TransformState state, Matrix value)
        {
            transforms[state] = value;
            return ResultCode.Success;
        }

        /// <summary>A transform never set is the identity, as on a new Direct3D device.</summary>
        public Matrix GetTransform(TransformState state) => transforms.TryGetValue(state, out Matrix value) ? value : Matrix.Identity;

        public Result DrawUserPrimitives<T>(PrimitiveType primitiveType, int primitiveCount, T[] data) where T : struct => ResultCode.Success;

        public Result DrawIndexedUserPrimitives<S, T>(PrimitiveType primitiveType, int minimumVertexIndex, int vertexCount, int primitiveCount, S[] indexData, Format indexDataFormat, T[] vertexData, int vertexStride)
            where S : struct
            where T : struct => ResultCode.Success;
    }

    public class VertexShader : ComObject
    {
    }

    public class PixelShader : ComObject
    {
    }
}
