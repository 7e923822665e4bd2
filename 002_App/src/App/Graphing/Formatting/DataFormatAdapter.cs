using CacheMode;
using SollaBex.Core.Metadata;

namespace App.Graphing.Formatting
{
    /// <summary>
    /// The editor's view of a map's DataFormat: the same settings, with the type as a DataTypeKind.
    /// Built over a DataFormat it reads and writes that instance; the copy constructor copies.
    /// </summary>
    public class DataFormatAdapter
    {
        private readonly DataFormat format;

        public DataFormatAdapter() : this(new DataFormat())
        {
        }

        public DataFormatAdapter(DataFormat format)
        {
            this.format = format;
        }

        public DataFormatAdapter(DataFormatAdapter other) : this(new DataFormat(other.Format))
        {
        }

        public DataFormat Format => format;

        public DataTypeKind Type
        {
            get => (DataTypeKind)format.Type;
            set => format.Type = (DataType)value;
        }

        public bool Signed { get => format.Signed; set => format.Signed = value; }

        public byte Precision { get => format.Precision; set => format.Precision = value; }

        public double Factor { get => format.Factor; set => format.Factor = value; }

        public double Offset { get => format.Offset; set => format.Offset = value; }

        public bool Reciprocal { get => format.Reciprocal; set => format.Reciprocal = value; }

        public int NumBytes => format.NumBytes;

        public int GetByteWidth() => NumBytes;

        public double Maximum => format.Maximum;

        public double Minimum => format.Minimum;
    }
}
