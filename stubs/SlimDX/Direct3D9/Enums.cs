// A stand-in for the SlimDX Direct3D 9 library: the Direct3D 9 enumerations the program names, with
// Direct3D's values.
using System;

namespace SlimDX.Direct3D9
{
    public enum Format
    {
        Unknown = 0,
        A8R8G8B8 = 21,
        X8R8G8B8 = 22,
        D16 = 80,
        Index32 = 102
    }

    public enum DeviceType
    {
        Hardware = 1
    }

    [Flags]
    public enum CreateFlags
    {
        None = 0,
        HardwareVertexProcessing = 0x40
    }

    public enum SwapEffect
    {
        Discard = 1
    }

    public enum MultisampleType
    {
        None = 0,
        FourSamples = 4
    }

    public enum PresentInterval
    {
        Default = 0
    }

    [Flags]
    public enum ClearFlags
    {
        None = 0,
        Target = 1,
        ZBuffer = 2
    }

    public enum RenderState
    {
        ZEnable = 7,
        ShadeMode = 9,
        SourceBlend = 19,
        DestinationBlend = 20,
        CullMode = 22,
        AlphaBlendEnable = 27,
        Lighting = 137,
        MultisampleAntialias = 161
    }

    public enum Cull
    {
        None = 1
    }

    public enum ShadeMode
    {
        Gouraud = 2
    }

    public enum Blend
    {
        SourceAlpha = 5,
        InverseSourceAlpha = 6
    }

    public enum TransformState
    {
        View = 2,
        Projection = 3,
        World = 256
    }

    public enum PrimitiveType
    {
        LineList = 2,
        LineStrip = 3,
        TriangleList = 4,
        TriangleStrip = 5
    }

    [Flags]
    public enum VertexFormat
    {
        None = 0,
        Position = 0x2,
        PositionRhw = 0x4,
        Diffuse = 0x40
    }

    [Flags]
    public enum Usage
    {
        None = 0
    }

    public enum Pool
    {
        Default = 0,
        Managed = 1
    }

    [Flags]
    public enum LockFlags
    {
        None = 0
    }

    [Flags]
    public enum SpriteFlags
    {
        None = 0,
        AlphaBlend = 16
    }

    [Flags]
    public enum DrawTextFormat
    {
        None = 0,
        Left = 0
    }
}
