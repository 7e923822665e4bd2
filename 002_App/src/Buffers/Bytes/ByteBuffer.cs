namespace Buffers.Bytes
{
    /// <summary>
    /// A byte sequence that can also be read and written by index; Size gives its length.
    /// </summary>
    public interface ByteBuffer : System.Collections.Generic.IEnumerable<byte>, System.Collections.IEnumerable
    {
        byte this[int index] { get; set; }
        int Size { get; }
    }
}
