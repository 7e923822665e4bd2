/*
 * Converts doubles into scaled, clamped integer or float bytes and writes them into a byte buffer
 * at a given offset. The buffer and the format are fixed at construction and shared by every
 * write. WriteValue applies the format's offset, factor and optional reciprocal, picks a signed or
 * unsigned branch and a width and byte order, then stores the bytes one at a time through SetByte.
 * WriteMatrix walks a matrix row by row and calls WriteValue for each element, moving the offset
 * forward by the format's width. The small static helpers do the casts between object and the
 * concrete buffer, matrix and byte-array types.
 */
using System;
using SollaBex.Core.Metadata;

namespace ValueEncoding
{
    public partial class MatrixEncoder
    {
        /// <summary>
        /// Holds the ByteBuffer passed to the constructor, typed as object, so every read or write
        /// goes through a helper that casts it back.
        /// </summary>
        readonly object buffer;
        /// <summary>
        /// Holds the DataFormat that fixes the width, scaling, signedness and byte order of every
        /// value this instance writes; it is cast back at each use.
        /// </summary>
        readonly object format;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MatrixEncoder(Buffers.Bytes.ByteBuffer buffer, DataFormat format)
        {
            // Bootstrapper initialization runs before either field is set; nothing checks for
            // null, so a null buffer or format fails only on the first write.
            ReportFault();
            RegisterInstance(this);
            this.buffer = buffer;
            this.format = format;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void WriteValue(int position, double value)
        {
            // Example of the bounds check: with a buffer Size of 8 and NumBytes of 4, position 4
            // writes bytes 4 to 7 and passes, while position 5 would need byte 8 and throws.
            DataFormat dataFormat = (DataFormat)format;
            // The whole value must fit: its last byte is at position + NumBytes - 1.
            if (position < 0 || !(position + dataFormat.NumBytes <= GetBufferSize(buffer)))
                throw new ArgumentOutOfRangeException(Localization3.StringTable.GetFormatName(189070));

            // Inverts the format's linear scaling to get the raw number: with Offset 5 and Factor
            // 0.5, a value of 25 gives (25 - 5) / 0.5 = 40. A Factor of 0 yields an infinity, or
            // NaN when the value equals Offset.
            double d = (value - dataFormat.Offset) / dataFormat.Factor;
            // Applies the reciprocal after scaling, so 40 becomes 0.025. A scaled 0 becomes
            // infinity, which the integer clamps below pull to the type's limit.
            if (dataFormat.Reciprocal) d = 1d / d;

            if (dataFormat.Signed)
            {
                // A Type that matches no case falls through the switch and writes nothing, without
                // an exception.
                switch (dataFormat.Type)
                {
                    case DataType.Byte:
                        // The clamps run before the cast so that out-of-range or infinite values
                        // land on a fixed limit. The cast then truncates toward zero, so 2.9 is
                        // stored as 2 and -2.9 as -2. The upper limit is the type's maximum, so the
                        // cast never wraps to a negative value.
                        if (d > 127) d = 127;
                        if (d < -127) d = -127;
                        sbyte sb = (sbyte)d;
                        SetByte(buffer, position, (byte)sb);
                        break;
                    // ShortHL stores the two bytes in BitConverter order, which follows the
                    // machine's endianness, and ShortLH stores them reversed. The Int cases follow
                    // the same pairing with four bytes.
                    case DataType.ShortHL:
                        if (d > 32767) d = 32767;
                        if (d < -32767) d = -32767;
                        short hl = (short)d;
                        byte[] gohl = (byte[])ShortToBytes(hl);
                        SetByte(buffer, position + 1, gohl[1]);
                        SetByte(buffer, position, gohl[0]);
                        break;
                    case DataType.ShortLH:
                        if (d > 32767) d = 32767;
                        if (d < -32767) d = -32767;
                        short lh = (short)d;
                        byte[] golh = (byte[])ShortToBytes(lh);
                        SetByte(buffer, position + 1, golh[0]);
                        SetByte(buffer, position, golh[1]);
                        break;
                    // The signed 32-bit range here runs from -2147483647 to 2147483647, so 3e9 is
                    // stored as 2147483647.
                    case DataType.IntHL:
                        if (d > 2.147483647E+09) d = 2.147483647E+09;
                        if (d < -2.147483647E+09) d = -2.147483647E+09;
                        int i = (int)d;
                        byte[] goi = (byte[])IntToBytes(i);
                        SetByte(buffer, position + 3, goi[3]);
                        SetByte(buffer, position + 2, goi[2]);
                        SetByte(buffer, position + 1, goi[1]);
                        SetByte(buffer, position, goi[0]);
                        break;
                    case DataType.IntLH:
                        if (d > 2.147483647E+09) d = 2.147483647E+09;
                        if (d < -2.147483647E+09) d = -2.147483647E+09;
                        int il = (int)d;
                        byte[] goil = (byte[])IntToBytes(il);
                        SetByte(buffer, position + 3, goil[0]);
                        SetByte(buffer, position + 2, goil[1]);
                        SetByte(buffer, position + 1, goil[2]);
                        SetByte(buffer, position, goil[3]);
                        break;
                    // The float cases are not clamped. The cast to float turns values beyond
                    // float's range into infinity and loses precision past about seven significant
                    // digits. FloatHL writes the BitConverter bytes reversed and FloatLH keeps
                    // their order, which is the reverse of how the Short and Int cases are paired.
                    case DataType.FloatHL:
                        byte[] gof = (byte[])FloatToBytes((float)d);
                        SetByte(buffer, position + 3, gof[0]);
                        SetByte(buffer, position + 2, gof[1]);
                        SetByte(buffer, position + 1, gof[2]);
                        SetByte(buffer, position, gof[3]);
                        break;
                    case DataType.FloatLH:
                        byte[] gofl = (byte[])FloatToBytes((float)d);
                        SetByte(buffer, position + 3, gofl[3]);
                        SetByte(buffer, position + 2, gofl[2]);
                        SetByte(buffer, position + 1, gofl[1]);
                        SetByte(buffer, position, gofl[0]);
                        break;
                }
            }
            else
            {
                // The unsigned branch clamps negatives to 0 and caps at the type's maximum, so for
                // Byte a raw -3.5 is stored as 0, 300 as 255, and 7.8 as 7 after truncation.
                switch (dataFormat.Type)
                {
                    case DataType.Byte:
                        if (d > 255) d = 255;
                        if (d < 0) d = 0;
                        SetByte(buffer, position, (byte)d);
                        break;
                    case DataType.ShortHL:
                        if (d > 65535) d = 65535;
                        if (d < 0) d = 0;
                        ushort uhl = (ushort)d;
                        byte[] gouhl = (byte[])UShortToBytes(uhl);
                        SetByte(buffer, position + 1, gouhl[1]);
                        SetByte(buffer, position, gouhl[0]);
                        break;
                    case DataType.ShortLH:
                        if (d > 65535) d = 65535;
                        if (d < 0) d = 0;
                        ushort lo = (ushort)d;
                        byte[] golo = (byte[])UShortToBytes(lo);
                        SetByte(buffer, position + 1, golo[0]);
                        SetByte(buffer, position, golo[1]);
                        break;
                    case DataType.IntHL:
                        if (d > 4.294967295E+09) d = 4.294967295E+09;
                        if (d < 0) d = 0;
                        // After the clamp, the cast to uint cannot wrap. 4294967295.7 is capped at
                        // 4294967295, and 0.9 truncates to 0.
                        uint uh = (uint)d;
                        byte[] gouh = (byte[])UIntToBytes(uh);
                        SetByte(buffer, position + 3, gouh[3]);
                        SetByte(buffer, position + 2, gouh[2]);
                        SetByte(buffer, position + 1, gouh[1]);
                        SetByte(buffer, position, gouh[0]);
                        break;
                    case DataType.IntLH:
                        if (d > 4.294967295E+09) d = 4.294967295E+09;
                        if (d < 0) d = 0;
                        uint lu = (uint)d;
                        byte[] golu = (byte[])UIntToBytes(lu);
                        SetByte(buffer, position + 3, golu[0]);
                        SetByte(buffer, position + 2, golu[1]);
                        SetByte(buffer, position + 1, golu[2]);
                        SetByte(buffer, position, golu[3]);
                        break;
                    case DataType.FloatHL:
                        // The unsigned float cases match the signed ones byte for byte, so
                        // negative numbers are still stored as negative floats here.
                        byte[] gouf = (byte[])FloatToBytes((float)d);
                        SetByte(buffer, position + 3, gouf[0]);
                        SetByte(buffer, position + 2, gouf[1]);
                        SetByte(buffer, position + 1, gouf[2]);
                        SetByte(buffer, position, gouf[3]);
                        break;
                    case DataType.FloatLH:
                        byte[] goufl = (byte[])FloatToBytes((float)d);
                        SetByte(buffer, position + 3, goufl[3]);
                        SetByte(buffer, position + 2, goufl[2]);
                        SetByte(buffer, position + 1, goufl[1]);
                        SetByte(buffer, position, goufl[0]);
                        break;
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void WriteMatrix(int position, ArrayMatrices.ArrayMatrix matrix)
        {
            // Writes elements row by row with no gaps. For a 2x3 matrix, NumBytes 2 and position
            // 10, the elements land at 10, 12, 14, 16, 18 and 20, and the last one ends at byte
            // 21. Both loop bounds are read again on every test.
            for (int row = 0; row < GetRowCount(matrix); row++)
            {
                for (int column = 0; column < GetColumnCount(matrix); column++)
                {
                    // Each element is bounds-checked on its own, so a matrix that runs past the
                    // buffer's end throws partway through and leaves the elements already written
                    // in place.
                    WriteValue(position, GetMatrixValue(matrix, row, column));
                    position += ((DataFormat)format).NumBytes;
                }
            }
        }

        /// <summary>
        /// Only forwards to Diagnostics2.Bootstrapper.Initialize; the constructor calls it before
        /// anything else.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ReportFault()
        { Diagnostics2.Bootstrapper.Initialize(); }

        /// <summary>
        /// Reads the buffer's Size, which WriteValue uses as the exclusive upper limit for the last
        /// byte of a value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetBufferSize(object target) { return ((Buffers.Bytes.ByteBuffer)target).Size; }

        /// <summary>
        /// Writes one byte through the buffer's indexer; every multi-byte case calls it once per
        /// byte, from the highest offset down.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetByte(object target, int index, byte value) { ((Buffers.Bytes.ByteBuffer)target)[index] = value; }

        /// <summary>
        /// BitConverter.GetBytes returns the bytes in the machine's own order, and WriteValue
        /// indexes that array to choose which byte goes at which offset.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ShortToBytes(short value) { return BitConverter.GetBytes(value); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object IntToBytes(int value) { return BitConverter.GetBytes(value); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FloatToBytes(float value) { return BitConverter.GetBytes(value); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object UShortToBytes(ushort value) { return BitConverter.GetBytes(value); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object UIntToBytes(uint value) { return BitConverter.GetBytes(value); }

        /// <summary>
        /// Reads one element through the matrix's [row, column] indexer as a double, which
        /// WriteValue then scales and encodes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double GetMatrixValue(object matrix, int row, int column) { return ((Matrices2.MatrixBase)matrix)[row, column]; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetColumnCount(object matrix) { return ((Matrices2.MatrixBase)matrix).Columns; }

        /// <summary>
        /// Takes the row count from GetRows(), while GetColumnCount uses the Columns property.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetRowCount(object matrix) { return ((Matrices2.MatrixBase)matrix).GetRows(); }
        internal static void RegisterInstance(object a) { }
    }
}
