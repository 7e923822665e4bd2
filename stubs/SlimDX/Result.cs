// A stand-in for the SlimDX Direct3D 9 library: the result code of a call, the library's exception,
// the base of its COM objects and the locked-memory view of a surface.
using System;
using System.IO;

namespace SlimDX
{
    public struct Result : IEquatable<Result>
    {
        readonly int code;

        public Result(int code)
        {
            this.code = code;
        }

        public bool IsSuccess => code >= 0;

        public static bool operator ==(Result left, Result right) => left.code == right.code;

        public static bool operator !=(Result left, Result right) => left.code != right.code;

        public bool Equals(Result other) => code == other.code;

        public override bool Equals(object obj) => obj is Result other && Equals(other);

        public override int GetHashCode() => code;

        public override string ToString() => "HRESULT: [0x" + code.ToString("X8") + "]";
    }

    public class SlimDXException : Exception
    {
        public SlimDXException(Result result)
            : base(result.ToString())
        {
            ResultCode = result;
        }

        public Result ResultCode { get; }
    }

    /// <summary>The base of the library's device objects; they hold no native resource here.</summary>
    public abstract class ComObject : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>A stream over memory that a lock hands out.</summary>
    public class DataStream : MemoryStream
    {
        public DataStream(byte[] buffer)
            : base(buffer, true)
        {
        }
    }

    /// <summary>Locked rectangle: its bytes and the number of bytes per row.</summary>
    public class DataRectangle
    {
        public DataRectangle(int pitch, DataStream data)
        {
            Pitch = pitch;
            Data = data;
        }

        public int Pitch { get; }

        public DataStream Data { get; }
    }
}
