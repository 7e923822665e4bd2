/*
 * Presents an axis whose labels are computed addresses, spaced by the column count times a
 * separately set stride.
 */
namespace AxisViews
{
    public class AxisSeries : Axes.AxisWrapper
    {
        /// <summary>
        /// Kept on the wrapper, not in the axis data.
        /// </summary>
        private int stride;

        public AxisSeries(SollaBex.Core.Metadata.AxisData data) : base(data)
        {
        }

        /// <summary>
        /// A new axis of the given size whose labels are the addresses of rows of the given columns.
        /// </summary>
        public AxisSeries(int size, int address, int columns) : base(new SollaBex.Core.Metadata.AxisData { Size = size, Address = address, Columns = columns })
        {
        }
        public int Address { get => ((SollaBex.Core.Metadata.AxisData)axisData).Address; set => ((SollaBex.Core.Metadata.AxisData)axisData).Address = value; }
        public int Columns { get => ((SollaBex.Core.Metadata.AxisData)axisData).Columns; set => ((SollaBex.Core.Metadata.AxisData)axisData).Columns = value; }

        public override string this[int index] {
            get
            {
                // Labels step by Columns * stride per index: Address 1000, Columns 4, stride 2 and
                // index 3 give 1000 + 3*4*2 = 1024. Stride stays 0 until SetStride is called, so
                // until then every label is Address.
                int address = Address + index * Columns * GetStride();
                return (string)FormatString(Localization3.StringTable.GetFormatName(188106), address);
            }
        }
        public int GetStride() { return stride; }
        public void SetStride(int value) { stride = value; }
        internal static object FormatString(object format, object value)
        {
          return string.Format((string) format, value);
        }
    }
}
