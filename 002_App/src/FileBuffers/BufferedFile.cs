/*
 * Holds a byte image taken from a file, a byte array, another instance or an existing ByteBuffer,
 * and serves it to matrix views and typed value reads through one buffer object. The constructors
 * choose that buffer: a path wraps the loaded bytes in a DumpBuffer, a copy builds a DiffRom over
 * the source's DumpBuffer with the copy's own array as its data, and a given ByteBuffer is used as
 * it is. Single bytes are read and written through the indexer, whose setter raises ItemChanged.
 * Load and Save move whole arrays to and from disk through FileStream and raise Loaded or Saved
 * only after the transfer completes. Private static helpers wrap each library call with casts from
 * object, and Dispose detaches Loaded and Saved and zeroes the array.
 */
using System;
using System.IO;
using App.Graphing.Formatting;
using App.Graphing.Matrices;
using BinaryDataReading;
using Buffers.Bytes;
using Events2;
using Events.Arguments;
using Matrices;
using Matrices2;

namespace FileBuffers
{
    public class BufferedFile : IDisposable
    {
        /// <summary>
        /// Null when the instance is built over a ByteBuffer and after Dispose; Save and the copy
        /// constructor test this to fall back on the buffer's bytes.
        /// </summary>
        private byte[] data; 
        /// <summary>
        /// Count of bytes in data, set together with it; Dispose clears exactly this many.
        /// </summary>
        private int length; 

        /// <summary>
        /// Set by Load and Save only on success, to "" by the byte array constructor, and left null
        /// by the ByteBuffer constructor.
        /// </summary>
        private string path;

        public string GetPath()
        {
            return path;
        }

        private void SetPath(string a)
        {
            path = a;
        }

        public event System.EventHandler Loaded;

        public event System.EventHandler Saved;

        private string tag;

        /// <summary>
        /// Always 0; no field feeds it.
        /// </summary>
        public ushort GetVersion() => 0;

        public string GetTag()
        {
            return tag;
        }

        public void SetTag(string a)
        {
            tag = a;
        }

        /// <summary>
        /// Typed as object and cast at each use: a DumpBuffer for a path, a DiffRom for a copy, the
        /// given ByteBuffer, or null for a byte array. Being readonly, a later Load assigns a new
        /// data array but leaves this as the constructor set it.
        /// </summary>
        private readonly object buffer;

        /// <summary>
        /// Raised only by the indexer's setter, after the write.
        /// </summary>
        public event BufferChangedHandler ItemChanged;

        /// <summary>
        /// A file read from disk (a dump slot's), which the views read as a dump through buffer, a
        /// copy of its bytes. The byte array constructor leaves buffer null, so the indexer,
        /// GetSize, CreateView and ReadValue need an instance built otherwise.
        /// </summary>
        public BufferedFile(string a)
        {
            // Every constructor calls this first, before any field is set.
            RaiseError();
            // Data must be filled before the DumpBuffer is built from it; a failed load throws out
            // of the constructor.
            Load(a);
            buffer = new App.Dumps.DumpBuffer(data);
        }

        public BufferedFile(BufferedFile a)
        {
            RaiseError();
            // The source's bytes are those read from its file, or else those in its buffer.
            byte[] bytes = a.data ?? System.Linq.Enumerable.ToArray((ByteBuffer) a.buffer);
            length = bytes.Length;
            // The copy takes the source's path, which is null for a source built over a
            // ByteBuffer.
            SetPath((string) GetPathOf(a));
            // A fresh array, so edits to the copy leave the source's data untouched; a 16-byte
            // source gives a 16-byte array holding the same values.
            data = new byte[length];
            CopyBytes(bytes, data,
                      length);
            // A copy is a modified dump over the file it was made from, as the views read a link's
            // target; its diff holds data itself, so the views' edits are what Save writes.
            DumpDiffBytes.DiffRom diff = new DumpDiffBytes.DiffRom((App.Dumps.DumpBuffer)a.buffer, data);
            ((SollaBex.Core.DumpDiffData) diff.Data).Data = data;
            // The cast above reads the source's buffer as a DumpBuffer, which is what the path
            // constructor stores.
            buffer = diff;
        }

        public BufferedFile(byte[] a)
        {
            RaiseError();
            length = a.Length;
            SetPath("");
            // Buffer stays null here, so only Save, which writes this array, and the events work
            // on such an instance.
            data = new byte[length];
            CopyBytes(a, data, length);
        }

        public ByteBuffer GetData()
        {
            // A null buffer casts to null, so the byte array constructor's instance returns null.
            return (ByteBuffer) buffer;
        }

        /// <summary>
        /// Here data stays null and length 0, so Save writes the buffer's bytes and Dispose returns
        /// early.
        /// </summary>
        public BufferedFile(ByteBuffer a)
        {
            RaiseError();
            buffer = a;
        }

        /// <summary>
        /// Reads and writes go to buffer; only a copy's buffer writes into data, so Save sees bytes
        /// changed through this indexer in a copy alone.
        /// </summary>
        public byte this[int a]
        {
            get { return ReadByte(buffer, a); }
            set
            {
                // The event is raised after the write, with the index and 1, and only when a
                // handler is attached; the getter raises nothing.
                WriteByte(buffer, a, value);
                if (ItemChanged != null)
                    RaiseChanged(ItemChanged, this, new PositionEventArgs(a, 1));
            }
        }

        public int GetSize()
        {
            // Reports the buffer's Size, not the length field; the ByteBuffer constructor leaves
            // length at 0 while Size comes from the given buffer.
            return GetSizeOf(buffer);
        }

        public MatrixWrapper CreateView(int a,
                                        int b,
                                        int c,
                                        DataFormatAdapter d)
        {
            // A new sequence is made on each call, decoding buffer with the adapter's format.
            DataFormatSequence sequence = new DataFormatSequence(
                (ByteBuffer) buffer,
                (SollaBex.Core.Metadata.DataFormat)
                GetDataFormat(d));
            // CreateCursor receives a, b and c in that order; a null result yields null instead of
            // a wrapper.
            DenseMatrix matrix = (DenseMatrix) OpenRange(sequence, a, b, c);
            if (matrix == null)
                return null;

            return new MatrixWrapper((MatrixBase) GetCore(matrix));
        }

        public double ReadValue(int a, DataFormatAdapter b)
        {
            // Same decoding as CreateView; the value at index a is returned as a double.
            DataFormatSequence c = new
                DataFormatSequence((ByteBuffer) buffer,
                                   (SollaBex.Core.Metadata
                                              .DataFormat)
                                   GetDataFormat(b));
            return ReadSample(c, a);
        }

        public void Load(string a)
        {
            System.IO.FileStream b = null;

            // An exception reaches the caller. On a failure once the array is made, length and data
            // already describe the new size while path keeps its old value and Loaded is not raised.
            try
            {
                // FileMode.Open throws FileNotFoundException for a missing file before any field
                // changes.
                b = new System.IO.FileStream(a, System.IO.FileMode.Open);
                // The stream's length sizes the array: a 4096-byte file gives length 4096 and a
                // 4096-byte data.
                length = (int) GetStreamLength(b);
                data = new byte[length];
                ReadStream(b, data, 0,
                           length);
                // The file is closed before the path is set and Loaded fires; the finally block's
                // Dispose releases it when an exception skips this line, and does nothing more on
                // a closed stream.
                CloseStream(b);
                SetPath(a);
                if (Loaded != null)
                    RaiseEvent(Loaded, this, null);
            }
            catch (System.Exception)
            {
                throw;
            }
            finally
            {
                if (b != null)
                    DisposeStream(b);
                b = null;
            }
        }

        public void Save(string a)
        {
            System.IO.FileStream b = null;

            // Errors reach the caller; path and Saved change only on success.
            try
            {
                // A file over a buffer (data null) writes the buffer's bytes.
                byte[] bytes = data ?? System.Linq.Enumerable.ToArray((ByteBuffer) buffer);
                // FileMode.Create makes the file or truncates an existing one, so saving 10 bytes
                // over a 100-byte file leaves 10 bytes.
                b = new System.IO.FileStream(a, System.IO.FileMode.Create);
                WriteStream(b, bytes, 0, bytes.Length);
                CloseStream(b);
                SetPath(a);
                if (Saved != null)
                    RaiseEvent(Saved, this, null);
            }
            catch (System.Exception)
            {
                throw;
            }
            finally
            {
                if (b != null)
                    DisposeStream(b);
                b = null;
            }
        }

        public void Dispose()
        {
            // Only Loaded and Saved are detached; ItemChanged keeps its handlers.
            Loaded = null;
            Saved = null;
            if (data == null)
            {
                return;
            }

            // Zeroes the bytes before dropping the reference; a second Dispose returns early
            // because data is then null.
            ClearBytes(data, 0, length);
            data = null;
        }

        internal static object CombineHandlers(object a,
                                               object b)
        {
            // Delegate.Combine returns the other argument when one is null, and null when both
            // are.
            return System.Delegate.Combine((System.Delegate) a,
                                           (System.Delegate) b);
        }

        internal static object RemoveHandler(object a,
                                             object b)
        {
            // Delegate.Remove returns a unchanged when b is not in its list, and null when b was
            // its only handler.
            return System.Delegate.Remove((System.Delegate) a,
                                          (System.Delegate) b);
        }

        internal static void RaiseError()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }

        internal static object GetPathOf(object a)
        {
            return ((BufferedFile) a).GetPath();
        }

        internal static void CopyBytes(object a,
                                       object b,
                                       int c)
        {
            // Copies c elements from index 0 of each array; Array.Copy throws ArgumentException
            // when c exceeds either length.
            System.Array.Copy((System.Array) a,
                              (System.Array) b,
                              c);
        }

        internal static byte ReadByte(object a,
                                      int b)
        {
            return ((ByteBuffer) a)[b];
        }

        internal static void WriteByte(object a,
                                       int b,
                                       byte c)
        {
            ((ByteBuffer) a)[b] = c;
        }

        internal static void RaiseChanged(object a,
                                          object b,
                                          object c)
        {
            ((BufferChangedHandler)
                a).Invoke(b, (PositionEventArgs) c);
        }

        internal static int GetSizeOf(object a)
        {
            return ((ByteBuffer) a).Size;
        }

        internal static object GetDataFormat(object a)
        {
            return ((DataFormatAdapter) a).Format;
        }

        internal static object OpenRange(object a,
                                         int b,
                                         int c,
                                         int d)
        {
            return ((DataFormatSequence) a).CreateCursor(b, c,
                 d);
        }

        internal static object GetCore(object a)
        {
            return ((MatrixBase) a).ToArrayMatrix();
        }

        internal static double ReadSample(object a,
                                          int b)
        {
            return ((DataFormatSequence) a).ReadValue(b);
        }

        internal static long GetStreamLength(object a)
        {
            return ((System.IO.Stream) a).Length;
        }

        internal static int ReadStream(object a,
                                       object b,
                                       int c,
                                       int d)
        {
            return ((System.IO.Stream) a).Read((byte[]) b, c, d);
        }

        internal static void CloseStream(object a)
        {
            ((System.IO.Stream) a).Close();
        }

        internal static void RaiseEvent(object a,
                                        object b,
                                        object c)
        {
            ((System.EventHandler) a)(b, (System.EventArgs) c);
        }

        internal static void DisposeStream(object a)
        {
            ((System.IO.Stream) a).Dispose();
        }

        internal static void WriteStream(object a,
                                         object b,
                                         int c,
                                         int d)
        {
            ((System.IO.Stream) a).Write((byte[]) b, c, d);
        }

        internal static void ClearBytes(object array,
                                        int index,
                                        int length)
        {
            // Sets elements index through index + length - 1 to zero; Dispose passes 0 and length,
            // so a 4096-byte array is cleared from 0 to 4095.
            System.Array.Clear((System.Array) array, index,
                               length);
        }
    }
}
