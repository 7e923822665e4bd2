using System;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;

namespace ValueEncoding2
{
    /// <summary>
    /// Encodes values with a given <see cref="App.Graphing.Formatting.DataFormatAdapter"/> and writes them,
    /// one by one or as grids, through an <see cref="Contexts2.ObjectLink"/>.
    /// </summary>
    public partial class ValueEncoder
    {
        /// <summary>
        /// The link holding the source and the target buffer, an <see cref="Contexts2.ObjectLink"/>
        /// </summary>
        private readonly object link;

        /// <summary>
        /// The <see cref="App.Graphing.Formatting.DataFormatAdapter"/> to use for byte array interpretation.
        /// </summary>
        private object format;

        /// <summary>
        /// Creates a value encoder from the given link and data format.
        /// </summary>
        /// <param name="objectLink">The link to read from and write to</param>
        /// <param name="dataFormat">The data format to use</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ValueEncoder(Contexts2.ObjectLink objectLink, App.Graphing.Formatting.DataFormatAdapter dataFormat)
        {
            // The diagnostics bootstrapper runs before any field is set, so it has run by the time
            // any encoding or write happens.
            FlushLogger();

            InitializeInstance(this);
            format = dataFormat;
            link = objectLink;
        }

        /// <summary>
        /// Adds the values read by the given reader to the grid of the given page.
        /// </summary>
        /// <param name="page">The page whose grid is written</param>
        /// <param name="rowOffset">The first row in the destination grid</param>
        /// <param name="columnOffset">The first column in the destination grid</param>
        /// <param name="rowCount">The number of rows to write</param>
        /// <param name="columnCount">The number of columns to write</param>
        /// <param name="context">The context used to read the values</param>
        /// <param name="reader">The reader providing the values</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FillGridRows(App.Graphing.Data.PageNavigator page, int rowOffset, int columnOffset, int rowCount, int columnCount, Bounds2.ReadContext context, Painting.CellReader reader)
        {
            // Destination grid being operated over
            App.Graphing.Matrices.MatrixWrapper target = (App.Graphing.Matrices.MatrixWrapper)ReadBlock(GetSource(link), GetAddress(page), GetSize(GetValueNode(page)), GetSize(GetChildNode(page)), format);

            // Grid holding the incoming values
            App.Graphing.Matrices.MatrixWrapper source = (App.Graphing.Matrices.MatrixWrapper)ReadCell(reader, rowCount, columnCount, context);

            // Rows and columns index the incoming grid. Adding the offsets gives the destination
            // cell, so an incoming grid can sit partly outside the target.
            for (int row = 0; row < rowCount; row++)
            {
                for (int column = 0; column < columnCount; column++)
                {
                    int x = row + rowOffset, y = column + columnOffset;

                    // Cell lies outside the destination grid
                    if (x < 0 || x >= GetRowCount(target) || y < 0 || y >= GetColumnCount(target))
                    {
                        // Out-of-range cells are skipped one at a time rather than ending the
                        // loop, so the cells that do overlap are still written. Negative offsets
                        // are allowed.
                        continue;
                    }

                    // Add the incoming value
                    SetGridValue(target, x, y, GetGridValue(target, x, y) + GetGridValue(source, row, column));
                }
            }

            // The whole target grid is written back, not just the changed cells, starting at the
            // page's address.
            ResetGridRange(target, GetAddress(page));
        }

        /// <summary>
        /// Changes the grid of the given page by the percentages read by the given reader.
        /// </summary>
        /// <param name="page">The page whose grid is written</param>
        /// <param name="rowOffset">The first row in the destination grid</param>
        /// <param name="columnOffset">The first column in the destination grid</param>
        /// <param name="rowCount">The number of rows to write</param>
        /// <param name="columnCount">The number of columns to write</param>
        /// <param name="context">The context used to read the values</param>
        /// <param name="reader">The reader providing the percentages</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FillGridColumns(App.Graphing.Data.PageNavigator page, int rowOffset, int columnOffset, int rowCount, int columnCount, Bounds2.ReadContext context, Painting.CellReader reader)
        {
            // Destination grid being operated over
            App.Graphing.Matrices.MatrixWrapper target = (App.Graphing.Matrices.MatrixWrapper)ReadBlock(GetSource(link), GetAddress(page), GetSize(GetValueNode(page)), GetSize(GetChildNode(page)), GetChildAddress(page));

            // Grid holding the incoming percentages
            App.Graphing.Matrices.MatrixWrapper source = (App.Graphing.Matrices.MatrixWrapper)ReadCell(reader, rowCount, columnCount, context);

            // Each incoming cell is a percentage of the target cell at the same offset position.
            for (int row = 0; row < rowCount; row++)
            {
                for (int column = 0; column < columnCount; column++)
                {
                    int x = row + rowOffset, y = column + columnOffset;

                    // Cell lies outside the destination grid
                    if (x < 0 || x >= GetRowCount(target) || y < 0 || y >= GetColumnCount(target))
                    {
                        // Cells outside the destination are skipped, as in the additive fill.
                        continue;
                    }

                    // Apply the percentage to the current value
                    SetGridValue(target, x, y, GetGridValue(target, x, y) + GetGridValue(target, x, y) / 100d * GetGridValue(source, row, column));
                }
            }

            // Every cell of the target goes back through the encoder, so changed and unchanged
            // cells alike are re-encoded and clamped.
            ResetGridRange(target, GetAddress(page));
        }

        /// <summary>
        /// Replaces the grid of the given page by the values read by the given reader.
        /// </summary>
        /// <param name="page">The page whose grid is written</param>
        /// <param name="rowOffset">The first row in the destination grid</param>
        /// <param name="columnOffset">The first column in the destination grid</param>
        /// <param name="rowCount">The number of rows to write</param>
        /// <param name="columnCount">The number of columns to write</param>
        /// <param name="context">The context used to read the values</param>
        /// <param name="reader">The reader providing the values</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FillGridCells(App.Graphing.Data.PageNavigator page, int rowOffset, int columnOffset, int rowCount, int columnCount, Bounds2.ReadContext context, Painting.CellReader reader)
        {
            // Destination grid being operated over
            App.Graphing.Matrices.MatrixWrapper target = (App.Graphing.Matrices.MatrixWrapper)ReadBlock(OpenChannel(link), GetAddress(page), GetSize(GetValueNode(page)), GetSize(GetChildNode(page)), GetChildAddress(page));

            // Grid holding the incoming values
            App.Graphing.Matrices.MatrixWrapper source = (App.Graphing.Matrices.MatrixWrapper)ReadCell(reader, rowCount, columnCount, context);

            // Incoming values replace target cells outright. Target cells not covered by the
            // incoming grid keep their current values.
            for (int row = 0; row < rowCount; row++)
            {
                for (int column = 0; column < columnCount; column++)
                {
                    int x = row + rowOffset, y = column + columnOffset;

                    // Cell lies outside the destination grid
                    if (x < 0 || x >= GetRowCount(target) || y < 0 || y >= GetColumnCount(target))
                    {
                        // Cells outside the destination are skipped, as in the other fills.
                        continue;
                    }

                    // Write the incoming value
                    SetGridValue(target, x, y, GetGridValue(source, row, column));
                }
            }

            // Writing the whole grid re-encodes and clamps every cell against the current format.
            ResetGridRange(target, GetAddress(page));
        }

        /// <summary>
        /// Adds a step to the value at the given address.
        /// </summary>
        /// <param name="address">The address of the value</param>
        /// <param name="step">The amount to add</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteStep(int address, double step)
        {
            // Fetches the current value
            double current = ComputeValue(OpenChannel(link), address, format)

            // The resulting answer
            , result = current + step;

            // Return content
            WriteValueBytes(address, result);
        }

        /// <summary>
        /// Adds a step to the value at the given address and keeps the result within the given bounds.
        /// </summary>
        /// <param name="address">The address of the value</param>
        /// <param name="step">The amount to add</param>
        /// <param name="minimum">The lowest allowed result</param>
        /// <param name="maximum">The highest allowed result</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteSweep(int address, double step, double minimum, double maximum)
        {
            // Fetches the current value
            double current = ComputeValue(OpenChannel(link), address, format)

            // The resulting answer
            , result = current + step;

            // The lower bound is applied first and the upper bound last. If minimum is greater
            // than maximum, the result ends at maximum.
            if (result < minimum)
            {
                result = minimum;
            }
            if (result > maximum)
            {
                result = maximum;
            }

            // Return content
            WriteValueBytes(address, result);
        }

        /// <summary>
        /// Encodes the given value with the current data format and writes its bytes at the given address.
        /// </summary>
        /// <param name="address">The address to write to</param>
        /// <param name="value">The value to write</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteValueBytes(int address, double value)
        {
            // Convert into the raw value
            double raw = (value - GetNumber(format)) / GetScale(format);

            // Reciprocal formats store 1/x. A raw value of 0 gives infinity here, which the
            // integer cases below clamp to their maximum.
            if (IsReciprocal(format))
            {
                raw = 1d / raw;
            }

            // In the example value 50, offset 10 and factor 0.5, the raw value is (50 - 10) / 0.5
            // = 80.
            byte[] bytes;
            // Signedness only picks the clamp range and the integer type. Float cases are written
            // the same way in both branches.
            if (IsSigned(format))
            {
                switch (GetKind(format))
                {
                    case CacheMode.DataTypeKind.Byte:
                        // Write as signed byte
                        if (raw > 127d)
                        {
                            raw = 127d;
                        }
                        if (raw < -127d)
                        {
                            raw = -127d;
                        }
                        // The cast truncates toward zero, so -3.9 becomes -3. The byte keeps the
                        // two's-complement bit pattern.
                        sbyte small = (sbyte)raw;
                        WriteByte(OpenChannel(link), address, (byte)small);
                        break;
                    // BitConverter returns bytes in host order, so bytes[0] is the least
                    // significant byte on a little-endian host.
                    case CacheMode.DataTypeKind.WordLoHi:
                        // Write a short, low byte first
                        if (raw > 32767d)
                        {
                            raw = 32767d;
                        }
                        if (raw < -32767d)
                        {
                            raw = -32767d;
                        }
                        // 300.7 truncates to 300, which is 0x012C. Here 0x2C goes to address and
                        // 0x01 to address + 1.
                        bytes = (byte[])ToInt16Bytes((short)raw);
                        WriteByte(OpenChannel(link), address + 1, bytes[1]);
                        WriteByte(OpenChannel(link), address, bytes[0]);
                        break;
                    case CacheMode.DataTypeKind.WordHiLo:
                        // Write a short, high byte first
                        if (raw > 32767d)
                        {
                            raw = 32767d;
                        }
                        if (raw < -32767d)
                        {
                            raw = -32767d;
                        }
                        // 300 is 0x012C. The bytes are swapped, so 0x01 goes to address and 0x2C
                        // to address + 1.
                        bytes = (byte[])ToInt16Bytes((short)raw);
                        WriteByte(OpenChannel(link), address + 1, bytes[0]);
                        WriteByte(OpenChannel(link), address, bytes[1]);
                        break;
                    // A 32-bit value takes address through address + 3.
                    case CacheMode.DataTypeKind.LongLoHi:
                        // Write an int, low byte first
                        if (raw > 2147483647d)
                        {
                            raw = 2147483647d;
                        }
                        if (raw < -2147483647d)
                        {
                            raw = -2147483647d;
                        }
                        // The clamp keeps the value inside int range, so the cast cannot overflow.
                        bytes = (byte[])ToInt32Bytes((int)raw);
                        WriteByte(OpenChannel(link), address + 3, bytes[3]);
                        WriteByte(OpenChannel(link), address + 2, bytes[2]);
                        WriteByte(OpenChannel(link), address + 1, bytes[1]);
                        WriteByte(OpenChannel(link), address, bytes[0]);
                        break;
                    case CacheMode.DataTypeKind.LongHiLo:
                        // Write an int, high byte first
                        if (raw > 2147483647d)
                        {
                            raw = 2147483647d;
                        }
                        if (raw < -2147483647d)
                        {
                            raw = -2147483647d;
                        }
                        // The byte order is reversed, so bytes[3] (the most significant byte on a
                        // little-endian host) lands at address.
                        bytes = (byte[])ToInt32Bytes((int)raw);
                        WriteByte(OpenChannel(link), address + 3, bytes[0]);
                        WriteByte(OpenChannel(link), address + 2, bytes[1]);
                        WriteByte(OpenChannel(link), address + 1, bytes[2]);
                        WriteByte(OpenChannel(link), address, bytes[3]);
                        break;
                    // Floats are not clamped. Infinity or NaN from a zero factor or a reciprocal
                    // of zero is written as is.
                    case CacheMode.DataTypeKind.FloatHiLo:
                        // Write a float, high byte first
                        bytes = (byte[])ToSingleBytes((float)raw);
                        WriteByte(OpenChannel(link), address + 3, bytes[0]);
                        WriteByte(OpenChannel(link), address + 2, bytes[1]);
                        WriteByte(OpenChannel(link), address + 1, bytes[2]);
                        WriteByte(OpenChannel(link), address, bytes[3]);
                        break;
                    case CacheMode.DataTypeKind.FloatLoHi:
                        // Write a float, low byte first
                        bytes = (byte[])ToSingleBytes((float)raw);
                        WriteByte(OpenChannel(link), address + 3, bytes[3]);
                        WriteByte(OpenChannel(link), address + 2, bytes[2]);
                        WriteByte(OpenChannel(link), address + 1, bytes[1]);
                        WriteByte(OpenChannel(link), address, bytes[0]);
                        break;
                    // Any other kind writes nothing, but the link flag below is still cleared.
                    default:
                        break;
                }
            }
            else
            {
                // Unsigned kinds clamp to the range from 0 to the type maximum. A negative result
                // becomes 0.
                switch (GetKind(format))
                {
                    case CacheMode.DataTypeKind.Byte:
                        // Write as unsigned byte
                        if (raw > 255d)
                        {
                            raw = 255d;
                        }
                        if (raw < 0)
                        {
                            raw = 0;
                        }
                        // 200.9 truncates to 200.
                        WriteByte(OpenChannel(link), address, (byte)raw);
                        break;
                    case CacheMode.DataTypeKind.WordLoHi:
                        // Write an unsigned short, low byte first
                        if (raw > 65535d)
                        {
                            raw = 65535d;
                        }
                        if (raw < 0)
                        {
                            raw = 0;
                        }
                        // 65535 is written as 0xFF at both addresses.
                        bytes = (byte[])ToUInt16Bytes((ushort)raw);
                        WriteByte(OpenChannel(link), address + 1, bytes[1]);
                        WriteByte(OpenChannel(link), address, bytes[0]);
                        break;
                    case CacheMode.DataTypeKind.WordHiLo:
                        // Write an unsigned short, high byte first
                        if (raw > 65535d)
                        {
                            raw = 65535d;
                        }
                        if (raw < 0)
                        {
                            raw = 0;
                        }
                        bytes = (byte[])ToUInt16Bytes((ushort)raw);
                        WriteByte(OpenChannel(link), address + 1, bytes[0]);
                        WriteByte(OpenChannel(link), address, bytes[1]);
                        break;
                    case CacheMode.DataTypeKind.LongLoHi:
                        // Write an unsigned int, low byte first
                        if (raw > 4294967295d)
                        {
                            raw = 4294967295d;
                        }
                        if (raw < 0)
                        {
                            raw = 0;
                        }
                        // The clamp keeps the value inside uint range before the cast.
                        bytes = (byte[])ToUInt32Bytes((uint)raw);
                        WriteByte(OpenChannel(link), address + 3, bytes[3]);
                        WriteByte(OpenChannel(link), address + 2, bytes[2]);
                        WriteByte(OpenChannel(link), address + 1, bytes[1]);
                        WriteByte(OpenChannel(link), address, bytes[0]);
                        break;
                    case CacheMode.DataTypeKind.LongHiLo:
                        // Write an unsigned int, high byte first
                        if (raw > 4294967295d)
                        {
                            raw = 4294967295d;
                        }
                        if (raw < 0)
                        {
                            raw = 0;
                        }
                        // High byte first: 0x01020304 puts 0x01 at address and 0x04 at address +
                        // 3.
                        bytes = (byte[])ToUInt32Bytes((uint)raw);
                        WriteByte(OpenChannel(link), address + 3, bytes[0]);
                        WriteByte(OpenChannel(link), address + 2, bytes[1]);
                        WriteByte(OpenChannel(link), address + 1, bytes[2]);
                        WriteByte(OpenChannel(link), address, bytes[3]);
                        break;
                    // As in the signed branch, floats are neither clamped nor checked.
                    case CacheMode.DataTypeKind.FloatHiLo:
                        // Write a float, high byte first
                        bytes = (byte[])ToSingleBytes((float)raw);
                        WriteByte(OpenChannel(link), address + 3, bytes[0]);
                        WriteByte(OpenChannel(link), address + 2, bytes[1]);
                        WriteByte(OpenChannel(link), address + 1, bytes[2]);
                        WriteByte(OpenChannel(link), address, bytes[3]);
                        break;
                    case CacheMode.DataTypeKind.FloatLoHi:
                        // Write a float, low byte first
                        bytes = (byte[])ToSingleBytes((float)raw);
                        WriteByte(OpenChannel(link), address + 3, bytes[3]);
                        WriteByte(OpenChannel(link), address + 2, bytes[2]);
                        WriteByte(OpenChannel(link), address + 1, bytes[1]);
                        WriteByte(OpenChannel(link), address, bytes[0]);
                        break;
                    // Unknown kinds write nothing.
                    default:
                        break;
                }
            }
            // The link is disabled after every value written, including each cell of a grid write.
            SetChannelFlag(link, false);
        }

        /// <summary>
        /// Writes the value given as hexadecimal text at the given address.
        /// </summary>
        /// <param name="address">The address to write to</param>
        /// <param name="hex">The value in hexadecimal notation</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteHex(int address, string hex)
        {
            // Interpret hex value
            int value = ParseHex(hex, System.Globalization.NumberStyles.HexNumber);

            // Forward execution to the value writer
            WriteValueBytes(address, value);
        }

        /// <summary>
        /// Changes the value at the given address by the given percentage.
        /// </summary>
        /// <param name="address">The address of the value</param>
        /// <param name="percent">The percentage to apply</param>
        /// <param name="useMagnitude">True to take the percentage of the magnitude for signed formats</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteScaled(int address, double percent, bool useMagnitude = true)
        {
            // Fetches the current value
            double current = ComputeValue(GetSource(link), address, format);

            // One percent of the current value
            double unit = ((useMagnitude && IsSigned(format)) ? GetAbsolute(current) : current) / 100d;

            // A current value of 0 never changes, whatever the percentage.
            double result = current + percent * unit;

            // Return content
            WriteValueBytes(address, result);
        }

        /// <summary>
        /// Changes the value at the given address by the given percentage and keeps the result within the given bounds.
        /// </summary>
        /// <param name="address">The address of the value</param>
        /// <param name="percent">The percentage to apply</param>
        /// <param name="minimum">The lowest allowed result</param>
        /// <param name="maximum">The highest allowed result</param>
        /// <param name="useMagnitude">True to take the percentage of the magnitude for signed formats</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteClamped(int address, double percent, double minimum, double maximum, bool useMagnitude = true)
        {
            // Fetches the current value
            double current = ComputeValue(GetSource(link), address, format);

            // One percent of the current value
            double unit = ((useMagnitude && IsSigned(format)) ? GetAbsolute(current) : current) / 100d;

            // For 40 and 25 percent, the result is 50 before clamping.
            double result = current + percent * unit;

            // The bounds apply to the physical result, before encoding and the type clamp.
            if (result < minimum)
            {
                result = minimum;
            }
            if (result > maximum)
            {
                result = maximum;
            }

            // Return content
            WriteValueBytes(address, result);
        }

        /// <summary>
        /// Copies the raw value at the given address from the source to the target, without scaling.
        /// </summary>
        /// <param name="address">The address of the value</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteAll(int address)
        {
            // Unscaled copy of the current format
            App.Graphing.Formatting.DataFormatAdapter raw = new App.Graphing.Formatting.DataFormatAdapter((App.Graphing.Formatting.DataFormatAdapter)format);
            // Factor is 1 and offset is 0, so reading and writing pass raw numbers unchanged.
            // Reciprocal and signedness are kept from the copied format.
            SetNumber(raw, 1d);
            SetScale(raw, 0d);
            // Precision 0 keeps the read value from being rounded to display decimals.
            SetPrecision(raw, 0);

            // The format to restore afterwards
            App.Graphing.Formatting.DataFormatAdapter original = (App.Graphing.Formatting.DataFormatAdapter)format;

            // The field is swapped because the encoder always reads the field. An exception before
            // the restore leaves the unscaled format in place.
            format = raw;
            double value = ComputeValue(GetSource(link), address, format);
            WriteValueBytes(address, value);
            // The format is restored so that later writes use the scaled format again.
            format = original;
        }

        /// <summary>
        /// Writes all values of the given grid, one after another, starting at the given address.
        /// </summary>
        /// <param name="grid">The grid to write</param>
        /// <param name="address">The address of the first value</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResetGridRange(App.Graphing.Matrices.MatrixWrapper grid, int address)
        {
            // Number of bytes taken by one value
            int step;
            // Float and 32-bit kinds take 4 bytes, words take 2 and bytes take 1.
            if (GetKind(format) == CacheMode.DataTypeKind.WordLoHi || GetKind(format) == CacheMode.DataTypeKind.WordHiLo)
            {
                step = 2;
            }
            else if (GetKind(format) == CacheMode.DataTypeKind.Byte)
            {
                step = 1;
            }
            else
            {
                step = 4;
            }

            // Position of the next value
            int offset = address;

            // Values are packed back to back with no padding. A 2x3 word grid at 0x100 fills 0x100
            // through 0x10B.
            for (int row = 0; row < GetRowCount(grid); row++)
            {
                for (int column = 0; column < GetColumnCount(grid); column++)
                {
                    // When the grid reports read-only, the indexes are swapped, so values go out
                    // column by column in memory order. This expects the swapped index to stay
                    // within the grid's bounds.
                    double value = IsEmpty(grid) ? GetGridValue(grid, column, row) : GetGridValue(grid, row, column);

                    // Each cell is encoded and clamped on its own, and any unknown kind still
                    // advances the offset.
                    WriteValueBytes(offset, value);
                    offset += step;
                }
            }
        }

        #region *** Accessors ***

        /// <summary>
        /// This calls the diagnostics bootstrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void FlushLogger()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }

        /// <summary>
        /// Reads come from the link's source buffer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSource(object a)
        {
            return ((Contexts2.ObjectLink)a).GetSource();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetAddress(object a)
        {
            return ((App.Graphing.Addressing.DataRecord)a).Address;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetValueNode(object a)
        {
            return ((App.Graphing.Data.PageNavigator)a).PendingPage;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSize(object a)
        {
            return ((Items3.Axis)a).Size;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetChildNode(object a)
        {
            return ((App.Graphing.Data.PageNavigator)a).Page;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadBlock(object a, int b, int c, int d, object e)
        {
            return ((FileBuffers.BufferedFile)a).CreateView(b, c, d, (App.Graphing.Formatting.DataFormatAdapter)e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadCell(object a, int b, int c, Bounds2.ReadContext d)
        {
            return ((Painting.CellReader)a).Read(b, c, d);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetRowCount(object a)
        {
            return ((App.Graphing.Matrices.MatrixWrapper)a).GetRowCount();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetColumnCount(object a)
        {
            return ((App.Graphing.Matrices.MatrixWrapper)a).Columns;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetGridValue(object a, int b, int c)
        {
            return ((App.Graphing.Matrices.MatrixWrapper)a)[b, c];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGridValue(object a, int b, int c, double d)
        {
            ((App.Graphing.Matrices.MatrixWrapper)a)[b, c] = d;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetChildAddress(object a)
        {
            return ((App.Graphing.Addressing.DataRecord)a).GetFormatCode();
        }

        /// <summary>
        /// Writes go to the link's target buffer. WriteStep also reads from it, so its steps
        /// accumulate on the target.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object OpenChannel(object a)
        {
            return ((Contexts2.ObjectLink)a).GetTarget();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double ComputeValue(object a, int b, object c)
        {
            return ((FileBuffers.BufferedFile)a).ReadValue(b, (App.Graphing.Formatting.DataFormatAdapter)c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetNumber(object a)
        {
            return ((App.Graphing.Formatting.DataFormatAdapter)a).Offset;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetScale(object a)
        {
            return ((App.Graphing.Formatting.DataFormatAdapter)a).Factor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsReciprocal(object a)
        {
            return ((App.Graphing.Formatting.DataFormatAdapter)a).Reciprocal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsSigned(object a)
        {
            return ((App.Graphing.Formatting.DataFormatAdapter)a).Signed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static CacheMode.DataTypeKind GetKind(object a)
        {
            return ((App.Graphing.Formatting.DataFormatAdapter)a).Type;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteByte(object a, int b, byte c)
        {
            ((FileBuffers.BufferedFile)a)[b] = c;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToInt16Bytes(short a)
        {
            return BitConverter.GetBytes(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToInt32Bytes(int a)
        {
            return BitConverter.GetBytes(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToSingleBytes(float a)
        {
            return BitConverter.GetBytes(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToUInt16Bytes(ushort a)
        {
            return BitConverter.GetBytes(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToUInt32Bytes(uint a)
        {
            return BitConverter.GetBytes(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetChannelFlag(object a, bool b)
        {
            ((Contexts2.ObjectLink)a).SetEnabled(b);
        }

        /// <summary>
        /// Parsing follows int.Parse with the given styles. Null, empty or overflowing text throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ParseHex(object a, System.Globalization.NumberStyles b)
        {
            return int.Parse((string)a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetAbsolute(double a)
        {
            return Math.Abs(a);
        }

        /// <summary>
        /// This sets Factor, not Offset.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetNumber(object a, double b)
        {
            ((App.Graphing.Formatting.DataFormatAdapter)a).Factor = b;
        }

        /// <summary>
        /// This sets Offset, not Factor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetScale(object a, double b)
        {
            ((App.Graphing.Formatting.DataFormatAdapter)a).Offset = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPrecision(object a, byte b)
        {
            ((App.Graphing.Formatting.DataFormatAdapter)a).Precision = b;
        }

        /// <summary>
        /// This reports the grid's read-only state, which decides the index order in
        /// ResetGridRange.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsEmpty(object a)
        {
            return ((App.Graphing.Matrices.MatrixWrapper)a).IsReadOnly();
        }

        #endregion

        internal static void InitializeInstance(object a) { }
    }
}
