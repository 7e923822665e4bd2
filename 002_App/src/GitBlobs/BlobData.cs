/*
 * Holds a byte buffer that is copied on the way in and on the way out. Comparison checks the
 * length first, then uses the C runtime memcmp. TrySetContent lets equal blobs share one array, so
 * later comparisons end at the reference check.
 */
using System.Runtime.InteropServices;
using System.IO;

namespace GitBlobs
{
    public class BlobData
    {
        object data;

        [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl)]
        extern static int memcmp(byte[] p0, byte[] p1, System.IntPtr p2);

        public BlobData(byte[] dat)
        {
            // Cloning keeps later writes to the caller's array out of this blob.
            this.data = dat.Clone();
        }

        BlobData()
        {
        }

        public Stream OpenStream()
        {
            // Wraps the array without copying it; passing false makes the stream read-only, so
            // readers cannot change the shared bytes.
            return new MemoryStream((byte[])data, false);
        }

        public byte[] GetBytes()
        {
            return (byte[])((byte[])data).Clone();
        }

        public int GetLength()
        {
            return ((byte[])data).Length;
        }

        public bool ContentEquals(BlobData other)
        {
            if (data == other.data) return true;
            if (((byte[])data).Length != ((byte[])other.data).Length) return false;

            return 0 == BlobData.memcmp((byte[])data, (byte[])other.data, new System.IntPtr(((byte[])data).Length));
        }

        public bool TrySetContent(BlobData other)
        {
            if (this.ContentEquals(other))
            {
                data = other.data;
                return true;
            }

            return false;
        }

        public static BlobData FromWriter(System.Action<Stream> cb)
        {
            var ms = new System.IO.MemoryStream();

            cb(ms);

            return new BlobData
            {
                data = ms.ToArray()
            };
        }
    }
}
