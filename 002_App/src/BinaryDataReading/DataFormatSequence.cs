/*
 * Decodes a byte buffer as a run of fixed-width numbers described by a DataFormat and exposes them
 * as doubles. ReadValue turns the bytes at one byte offset into a raw number from the format's
 * type, signedness and byte order, then applies the optional reciprocal, the factor and the
 * offset. The nested enumerator walks the buffer in steps of the element size and calls ReadValue
 * at each step. CreateCursor hands the whole sequence to a DenseMatrix as its source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Buffers.Bytes;
using Matrices;
using SollaBex.Core.Metadata;

namespace BinaryDataReading
{
    public class DataFormatSequence : IEnumerable<double>
    {
        readonly ByteBuffer buffer;
        readonly DataFormat format;
        public DataFormatSequence(ByteBuffer data, DataFormat dataFormat)
        {
            buffer = data;
            format = dataFormat;
        }

        /// <summary>
        /// Width of one element in bytes; MoveNext advances by the same amount.
        /// </summary>
        public int GetElementSize() { return format.NumBytes; }
        /// <summary>
        /// offset is a byte offset, not an element index, so element i starts at i * NumBytes;
        /// offset through offset + NumBytes - 1 must lie inside the buffer.
        /// </summary>
        public double ReadValue(int offset)
        {
            double value = 0;
            switch (format.Type)
            {
                // The bytes go to BitConverter in buffer order, so they are read in the byte order
                // of the machine running the code.
                case DataType.FloatLH:
                    {
                        byte[] bytes = new byte[4];
                        bytes[0] = buffer[offset];
                        bytes[1] = buffer[offset + 1];
                        bytes[2] = buffer[offset + 2];
                        bytes[3] = buffer[offset + 3];
                        value = BitConverter.ToSingle(bytes, 0);
                        break;
                    }
                // Same four bytes reversed before conversion, giving the opposite byte order to
                // FloatLH.
                case DataType.FloatHL:
                    {
                        byte[] bytes = new byte[4];
                        bytes[0] = buffer[offset + 3];
                        bytes[1] = buffer[offset + 2];
                        bytes[2] = buffer[offset + 1];
                        bytes[3] = buffer[offset];
                        value = BitConverter.ToSingle(bytes, 0);
                        break;
                    }
                // Integer types; a type matching no inner case leaves the value at 0.0, which
                // still passes through the scaling below.
                default:
                    {
                        value = 0.0;

                        if (format.Signed)
                        {
                            switch (format.Type)
                            {
                                case DataType.Byte:
                                    value = (sbyte)buffer[offset];
                                    break;
                                // First byte is the most significant and the short cast makes its
                                // high bit a sign, e.g. bytes FF FE give 0xFFFE = -2.
                                case DataType.ShortLH:
                                    {
                                        var raw = (short)((buffer[offset] << 8) | (buffer[offset + 1]));
                                        value = raw;
                                        break;
                                    }
                                // Second byte is the most significant, e.g. bytes 34 12 give
                                // 0x1234 = 4660.
                                case DataType.ShortHL:
                                    {
                                        var raw = (short)((buffer[offset + 1] << 8) | (buffer[offset]));
                                        value = raw;
                                        break;
                                    }
                                // The shifts already produce an int, so a set top bit in the first
                                // byte yields a negative value without a cast.
                                case DataType.IntLH:
                                    {
                                        var raw = (buffer[offset] << 24) | (buffer[offset + 1] << 16) | (buffer[offset + 2] << 8) | (buffer[offset + 3]);
                                        value = raw;
                                        break;
                                    }
                                case DataType.IntHL:
                                    {
                                        var raw = (buffer[offset + 3] << 24) | (buffer[offset + 2] << 16) | (buffer[offset + 1] << 8) | (buffer[offset]);
                                        value = raw;
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            switch (format.Type)
                            {
                                case DataType.Byte:
                                    value = buffer[offset];
                                    break;
                                case DataType.ShortLH:
                                    {
                                        var raw = (ushort)((buffer[offset] << 8) | (buffer[offset + 1]));
                                        value = raw;
                                        break;
                                    }
                                case DataType.ShortHL:
                                    {
                                        var raw = (ushort)((buffer[offset + 1] << 8) | (buffer[offset]));
                                        value = raw;
                                        break;
                                    }
                                case DataType.IntLH:
                                    {
                                        // Casting each part to uint keeps a high first byte
                                        // positive, e.g. FF FF FF FF gives 4294967295 rather than
                                        // -1.
                                        var raw = (uint)(buffer[offset] << 24) | (uint)(buffer[offset + 1] << 16) | (uint)(buffer[offset + 2] << 8) | (uint)(buffer[offset + 3]);
                                        value = raw;
                                        break;
                                    }
                                case DataType.IntHL:
                                    {
                                        var raw = (uint)(buffer[offset + 3] << 24) | (uint)(buffer[offset + 2] << 16) | (uint)(buffer[offset + 1] << 8) | (uint)(buffer[offset]);
                                        value = raw;
                                        break;
                                    }
                            }
                        }
                        break;
                    }
            }
            // The reciprocal comes before scaling: with Factor 2 and Offset 1 a raw 4 gives 1/4 *
            // 2 + 1 = 1.5; a raw 0 gives infinity.
            if (format.Reciprocal) value = 1/value;
            var result = value;
            result *= format.Factor;
            result += format.Offset;
            return result;
        }

        public DenseMatrix CreateCursor(int first, int second, int third)
        {
            // An empty buffer yields null instead of a matrix, so callers must check the result.
            if (buffer.Size <= 0) return null;
            return new DenseMatrix(first, second, third, this, null);
        }

        public IEnumerator<double> GetEnumerator()
        {
            return new SequenceEnumerator(this);
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Tracks a byte position: -1 means before the first element, then each MoveNext adds
        /// NumBytes.
        /// </summary>
        internal class SequenceEnumerator : IEnumerator<double>
        {
            DataFormatSequence sequence;
            int position;
            double current;
            public SequenceEnumerator(DataFormatSequence owner)
            {
                sequence = owner;
                position = -1;
            }
            public void Dispose()
            {
                sequence = null;
            }
            public bool MoveNext()
            {
                // With a 10-byte buffer and 4-byte elements, reads happen at 0 and 4, then 8 + 4 >
                // 10 ends the walk and the last two bytes are never read.
                if (position < 0)
                    position = 0;
                else
                    position += sequence.format.NumBytes;
                // Stops once a whole element no longer fits in the buffer. Once it has run past the
                // end, further calls keep returning false.
                if (position + sequence.format.NumBytes > sequence.buffer.Size) return false;
                Current = sequence.ReadValue(position);
                return true;
            }
            public void Reset()
            {
                // Back to -1 so the next MoveNext starts again at byte 0.
                position = -1;
            }
            public double Current
            {
                get { return current; }
                private set { current = value; }
            }
            object IEnumerator.Current
            {
                get { return Current; }
            }
        }
    }
}
