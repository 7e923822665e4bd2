/*
 * Saves a DataSet to a stream and loads it back, either as XML with an inline schema or in a
 * binary layout built here. SaveDataSet and LoadDataSet pick the path by mode. The binary path
 * runs WriteBinary or ReadBinary through thin wrappers, which cast object arguments to ADO.NET
 * types or pass them to BinaryStreamCodec. The binary layout is an Int32 version of 1, then the
 * XML schema as a byte array. After that, each table in schema order has an Int32 row count
 * followed by every column value of every row, each value prefixed by a flag byte. The reader must
 * consume exactly what the writer produced, in the same order, or every later value is misread.
 */
using System;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;

namespace DataSetXmlSerialization
{
    public static class DataSetXmlHelper
    {
        private const int FormatVersion = 1;

        /// <summary>
        /// Dispatches on mode: Xml writes the data plus its inline schema through DataSet.WriteXml,
        /// and Binary goes through ExportDataSet to WriteBinary; any other mode value throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveDataSet(object stream, object dataSet, DataSetModes.DataSetLoadMode mode)
        {
            switch (mode)
            {
                case DataSetModes.DataSetLoadMode.Xml:
                    WriteXmlToStream(dataSet, stream, XmlWriteMode.WriteSchema);
                    break;
                case DataSetModes.DataSetLoadMode.Binary:
                    ExportDataSet(stream, dataSet);
                    break;
                default:
                    // The message text is looked up by number in the localized string table.
                    throw new ApplicationException(Localization3.StringTable.GetFormatName(210534));
            }
        }

        /// <summary>
        /// Fills the given DataSet from the stream in the given mode; readSchema decides whether
        /// the stored schema is merged into the target or only the target's existing tables and
        /// columns receive data.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LoadDataSet(object stream, object dataSet, DataSetModes.DataSetLoadMode mode, bool readSchema)
        {
            // The caller's EnforceConstraints setting is saved and constraints are switched off,
            // so rows can be added in any order without failing mid-load, for example child rows
            // before their parent rows.
            bool enforceConstraints = GetEnforceConstraints(dataSet);
            SetEnforceConstraints(dataSet, false);
            try
            {
                switch (mode)
                {
                    case DataSetModes.DataSetLoadMode.Binary:
                        ImportDataSet(stream, dataSet, readSchema);
                        break;
                    case DataSetModes.DataSetLoadMode.Xml:
                        // With IgnoreSchema the inline schema in the XML is skipped and data goes
                        // only into the tables and columns the target already has; ReadSchema also
                        // adds the stored schema to the target.
                        if (!readSchema)
                        {
                            ReadXmlFromStream(dataSet, stream, XmlReadMode.IgnoreSchema);
                        }
                        else
                        {
                            ReadXmlFromStream(dataSet, stream, XmlReadMode.ReadSchema);
                        }
                        break;
                    default:
                        throw new ApplicationException(Localization3.StringTable.GetFormatName(210606));
                }
            }
            finally
            {
                // Runs even when loading throws, so the target never stays with constraints off;
                // setting it back to true makes the DataSet check the loaded rows and throw
                // ConstraintException if any break a constraint.
                SetEnforceConstraints(dataSet, enforceConstraints);
            }
        }

        /// <summary>
        /// Writes the binary layout that ReadBinary reads; the order of the writes here is the
        /// format.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void WriteBinary(object stream, object dataSet)
        {
            byte[] schema;
            // The first Int32 is the format version, 1, which ReadBinary checks before reading
            // anything else.
            SetRowCapacity(stream, 1);
            MemoryStream schemaStream = new MemoryStream();
            try
            {
                // The schema is written to a scratch MemoryStream, then flushed and rewound before
                // ToArray copies it out, so the reader can rebuild the same tables and column
                // types.
                WriteXmlSchemaToStream(dataSet, schemaStream);
                FlushStream(schemaStream);
                SeekStream(schemaStream, 0L, SeekOrigin.Begin);
                schema = (byte[])ToMemoryArray(schemaStream);
            }
            finally
            {
                bool isNull = schemaStream == null;
                if (!isNull)
                    DisposeResource(schemaStream);
            }
            // The schema bytes go out as one array written by BinaryStreamCodec.WriteArray.
            AssignValue(stream, schema);

            // Tables are written in the DataSet's table order, which is also their order in the
            // schema just written, so ReadBinary can walk its schema copy in step.
            for (int tableIndex = 0; tableIndex < GetCollectionCount(GetDataSetTables(dataSet)); tableIndex++)
            {
                DataTable table = (DataTable)GetTableAt(GetDataSetTables(dataSet), tableIndex);
                // Only current rows are taken, so deleted rows are left out and modified rows
                // contribute their current values; the row count written next is this array's
                // length.
                DataRow[] rows = (DataRow[])SelectRows(table, null, null, DataViewRowState.CurrentRows);
                SetRowCapacity(stream, rows.Length);
                for (int rowIndex = 0; rowIndex < rows.Length; rowIndex++)
                {
                    // Each row writes every column in column order, with no column names; e.g. a
                    // table with 3 current rows and 2 columns writes the count 3 followed by 6
                    // flag-prefixed values.
                    for (int columnIndex = 0; columnIndex < GetCollectionCount(GetTableColumns(table)); columnIndex++)
                    {
                        // Each column's DataType is passed along so BinaryStreamCodec knows how to
                        // encode the value.
                        WriteColumnValue(stream, GetRowValue(rows[rowIndex], columnIndex), GetColumnType(GetColumnAt(GetTableColumns(table), columnIndex)));
                    }
                }
            }
        }

        /// <summary>
        /// Reads the layout written by WriteBinary into dataSet, matching tables and columns by
        /// name and skipping data the target has no place for.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ReadBinary(object stream, object dataSet, bool readSchema)
        {
            // Any version other than 1 throws RecordFault before the schema is read.
            int version = GetSourceCount(stream);
            if (version != 1)
            {
                throw new FaultRecords.RecordFault();
            }

            byte[] schema = (byte[])ReadBinaryValue(stream);
            DataSet source;
            MemoryStream schemaStream = new MemoryStream(schema);
            try
            {
                // Without readSchema the stored schema only goes into a scratch DataSet that
                // describes the stream, and the target keeps its own tables and columns. With
                // readSchema it is also merged into the target, while the scratch DataSet still
                // describes the stream.
                if (!readSchema)
                {
                    source = new DataSet();
                    ReadXmlSchemaFromStream(source, schemaStream);
                }
                else
                {
                    source = new DataSet();
                    ReadXmlSchemaFromStream(source, schemaStream);
                    // The schema stream is rewound because the first ReadXmlSchema call left it at
                    // its end.
                    SeekStream(schemaStream, 0L, SeekOrigin.Begin);
                    ReadXmlSchemaFromStream(dataSet, schemaStream);
                }
            }
            finally
            {
                bool isNull = schemaStream == null;
                if (!isNull)
                    DisposeResource(schemaStream);
            }

            // The loop walks the scratch DataSet, not the target, because its tables and columns
            // have the order and types the values were written with.
            for (int tableIndex = 0; tableIndex < GetCollectionCount(GetDataSetTables(source)); tableIndex++)
            {
                DataTable sourceTable = (DataTable)GetTableAt(GetDataSetTables(source), tableIndex);
                // When the target has no table of this name, its row count and every value are
                // still read and discarded, so the stream stays aligned for the next table.
                if (!ContainsTable(GetDataSetTables(dataSet), GetTableName(sourceTable)))
                {
                    int skippedRows = GetSourceCount(stream);
                    for (int rowIndex = 0; rowIndex < skippedRows; rowIndex++)
                    {
                        for (int columnIndex = 0; columnIndex < GetCollectionCount(GetTableColumns(sourceTable)); columnIndex++)
                        {
                            ConvertValue(stream, GetColumnType(GetColumnAt(GetTableColumns(sourceTable), columnIndex)));
                        }
                    }
                    continue;
                }

                DataTable targetTable = (DataTable)GetTableByName(GetDataSetTables(dataSet), GetTableName(sourceTable));
                // This is the row count WriteBinary wrote just before this table's rows.
                int rowCount = GetSourceCount(stream);
                for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
                {
                    // NewRow gives a detached row holding the target table's defaults; columns the
                    // stream does not fill keep those defaults.
                    DataRow newRow = (DataRow)NewDataRow(targetTable);
                    for (int columnIndex = 0; columnIndex < GetCollectionCount(GetTableColumns(sourceTable)); columnIndex++)
                    {
                        string columnName = (string)GetColumnName(GetColumnAt(GetTableColumns(sourceTable), columnIndex));
                        // The value is read before the column check, so values for columns missing
                        // from the target are consumed and dropped rather than left in the stream.
                        object value = ConvertValue(stream, GetColumnType(GetColumnAt(GetTableColumns(sourceTable), columnIndex)));
                        if (ContainsColumn(GetTableColumns(targetTable), columnName))
                        {
                            SetRowField(newRow, columnName, value);
                        }
                    }
                    // When called from LoadDataSet, rows are added with constraints off, so their
                    // order within and across tables does not matter here.
                    AddRow(GetRows(targetTable), newRow);
                }
            }

            // AcceptChanges marks every row in the target as Unchanged, so loaded rows are not
            // reported as new additions; it also commits any pending changes the target had before
            // the load.
            AcceptDataSetChanges(dataSet);
        }

        /// <summary>
        /// Writes one value as a flag byte, 0 for null, 1 for DBNull and 2 for a present value,
        /// followed by the typed value only in the last case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void WriteValue(object stream, object value, Type type)
        {
            if (value == null)
            {
                SetFlagState(stream, 0);
                return;
            }
            // DBNull is compared by reference, which works because DBNull.Value is its single
            // instance.
            if (value == (object)DBNull.Value)
            {
                SetFlagState(stream, 1);
                return;
            }
            SetFlagState(stream, 2);
            SetTypedValue(stream, type, value);
        }

        /// <summary>
        /// Reverses WriteValue: reads the flag byte and returns null, DBNull.Value or a typed value
        /// read with the column's type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static object ReadValue(object stream, Type type)
        {
            byte flag = GetFlagState(stream);
            switch (flag)
            {
                case 0:
                    return null;
                case 1:
                    return DBNull.Value;
                case 2:
                    return ReadTypedValue(stream, type);
                default:
                    // Any other flag byte is rejected with DispatchFault rather than read as a
                    // value.
                    throw new FaultHandlers.DispatchFault();
            }
        }

        /// <summary>
        /// The wrappers from here to the end cast their object arguments to DataSet, Stream or
        /// ADO.NET collection types and make a single call; an argument of the wrong type fails
        /// with InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteXmlToStream(object a, object b, XmlWriteMode c) => ((DataSet)a).WriteXml((Stream)b, c);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ExportDataSet(object a, object b)
        {
            WriteBinary(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlwaysTrue() => true;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlwaysFalse() => false;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetEnforceConstraints(object a) => ((DataSet)a).EnforceConstraints;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetEnforceConstraints(object a, bool b) => ((DataSet)a).EnforceConstraints = b;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static XmlReadMode ReadXmlFromStream(object a, object b, XmlReadMode c) => ((DataSet)a).ReadXml((Stream)b, c);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ImportDataSet(object a, object b, bool c)
        {
            ReadBinary(a, b, c);
        }

        /// <summary>
        /// Writes an Int32 to the binary stream; it is used both for the version number and for
        /// each table's row count.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetRowCapacity(object a, int b)
        {
            global::BinaryStreamCodec.WriteInt32(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteXmlSchemaToStream(object a, object b) => ((DataSet)a).WriteXmlSchema((Stream)b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void FlushStream(object a) => ((Stream)a).Flush();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long SeekStream(object a, long b, SeekOrigin c) => ((Stream)a).Seek(b, c);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToMemoryArray(object a) => ((MemoryStream)a).ToArray();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeResource(object a) => ((IDisposable)a).Dispose();

        /// <summary>
        /// Writes the schema byte array, which ReadBinaryValue reads back with
        /// BinaryStreamCodec.ReadBytes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AssignValue(object a, object b)
        {
            global::BinaryStreamCodec.WriteArray(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDataSetTables(object a) => ((DataSet)a).Tables;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTableAt(object a, int b) => ((DataTableCollection)a)[b];

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SelectRows(object a, object b, object c, DataViewRowState d) => ((DataTable)a).Select((string)b, (string)c, d);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRowValue(object a, int b) => ((DataRow)a)[b];

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTableColumns(object a) => ((DataTable)a).Columns;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetColumnAt(object a, int b) => ((DataColumnCollection)a)[b];

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Type GetColumnType(object a) => ((DataColumn)a).DataType;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteColumnValue(object a, object b, Type c)
        {
            WriteValue(a, b, c);
        }

        /// <summary>
        /// Serves both table and column collections, since both derive from
        /// InternalDataCollectionBase.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetCollectionCount(object a) => ((InternalDataCollectionBase)a).Count;

        /// <summary>
        /// Reads an Int32 from the binary stream: first the version, then each table's row count.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSourceCount(object a)
        {
            return global::BinaryStreamCodec.ReadInt32(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadBinaryValue(object a)
        {
            return global::BinaryStreamCodec.ReadBytes(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ReadXmlSchemaFromStream(object a, object b) => ((DataSet)a).ReadXmlSchema((Stream)b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTableName(object a) => ((DataTable)a).TableName;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ContainsTable(object a, object b) => ((DataTableCollection)a).Contains((string)b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTableByName(object a, object b) => ((DataTableCollection)a)[(string)b];

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object NewDataRow(object a) => ((DataTable)a).NewRow();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetColumnName(object a) => ((DataColumn)a).ColumnName;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConvertValue(object a, Type b)
        {
            return ReadValue(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ContainsColumn(object a, object b) => ((DataColumnCollection)a).Contains((string)b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetRowField(object a, object b, object c) => ((DataRow)a)[(string)b] = c;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRows(object a) => ((DataTable)a).Rows;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddRow(object a, object b) => ((DataRowCollection)a).Add((DataRow)b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AcceptDataSetChanges(object a) => ((DataSet)a).AcceptChanges();

        /// <summary>
        /// Writes the one-byte null, DBNull or value flag that GetFlagState reads back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFlagState(object a, byte b)
        {
            global::BinaryStreamCodec.WriteByte2(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTypedValue(object a, Type b, object c)
        {
            global::BinaryStreamCodec.WriteObject(a, b, c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static byte GetFlagState(object a)
        {
            return global::BinaryStreamCodec.ReadByte2(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadTypedValue(object a, Type b)
        {
            return global::BinaryStreamCodec.ReadObject(a, b);
        }
    }
}
