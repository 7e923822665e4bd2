// A stand-in for the SlimDX Direct3D 9 library: the Direct3D object, its result codes and
// exceptions. The stand-in adapter always exists and supports what it is asked.
using System;

namespace SlimDX.Direct3D9
{
    public class Direct3D : ComObject
    {
        public DisplayMode GetAdapterDisplayMode(int adapter) => new DisplayMode { Format = Format.X8R8G8B8 };

        public Capabilities GetDeviceCaps(int adapter, DeviceType deviceType) => new Capabilities();

        /// <summary>
        /// Always true here; Direct3D answers by adapter, format and sample type.
        /// </summary>
        public bool CheckDeviceMultisampleType(int adapter, DeviceType deviceType, Format surfaceFormat, bool windowed, MultisampleType multisampleType) => true;
    }

    public struct DisplayMode
    {
        public Format Format { get; set; }
    }

    public class Capabilities
    {
    }

    public class PresentParameters
    {
        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }
        public int BackBufferCount { get; set; }
        public Format AutoDepthStencilFormat { get; set; }
        public IntPtr DeviceWindowHandle { get; set; }
        public bool EnableAutoDepthStencil { get; set; }
        public SwapEffect SwapEffect { get; set; }
        public MultisampleType Multisample { get; set; }
        public PresentInterval PresentationInterval { get; set; }
        public bool Windowed { get; set; }
    }

    public static class ResultCode
    {
        public static Result Success => new Result(0);
        public static Result DeviceLost => new Result(unchecked((int)0x88760868));
        public static Result DeviceNotReset => new Result(unchecked((int)0x88760869));
        public static Result InvalidCall => new Result(unchecked((int)0x8876086C));
    }

    public class Direct3D9Exception : SlimDXException
    {
        public Direct3D9Exception(Result result)
            : base(result)
        {
        }
    }

    public class Direct3D9NotFoundException : DllNotFoundException
    {
    }

    public class Direct3DX9NotFoundException : DllNotFoundException
    {
    }
}
