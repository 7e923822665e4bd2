/*
 * Presents an AxisSeries as an Axis, forwarding address, column count, size and item lookup to
 * that series. The series is held as an object and cast on each call: to AxisSeries for address
 * and columns, and to AxisWrapper for size, items and Cursor. It must therefore be both at
 * runtime. Cursor hands out the same series, which DocumentBinder writes into a provider's X axis.
 */
using Items3;
using AxisViews;
using Axes;

namespace GridBinding
{
    public class RangeAdapter : Axis
    {
        private readonly object source;

        public AxisWrapper GetRangeHandle()
        {
            return (AxisWrapper)source;
        }

        public RangeAdapter(AxisSeries a)
        {
            source = a;
        }

        /// <summary>
        /// A new axis of the given size labelled by the addresses of rows of the given columns
        /// starting at the address (AxisSeries).
        /// </summary>
        public RangeAdapter(int size, int address, int columns) : this(new AxisSeries(size, address, columns))
        {
        }

        /// <summary>
        /// Declared with new, these members hide the Axis versions; a caller holding the adapter
        /// through an Axis reference reaches the base members, not the series.
        /// </summary>
        public new int GetAddress()
        {
            return ReadAddress(source);
        }

        public new void SetAddress(int a)
        {
            WriteAddress(source, a);
        }

        public new int Columns
        {
            get
            {
                return ReadColumns(source);
            }
            set
            {
                WriteColumns(source, value);
            }
        }

        public new int Size
        {
            get
            {
                return ReadSize(source);
            }
        }

        public void ResizeTo(int a)
        {
            WriteSize(source, a);
        }

        public void SetSize(int a) => ResizeTo(a);

        public AxisWrapper Cursor() => GetRangeHandle();

        public new string this[int a]
        {
            get
            {
                // The item from the series is cast to string, so a non-string item throws
                // InvalidCastException.
                return (string)ReadItem(source, a);
            }
        }

        public new bool IsReadOnly()
        {
            // Reports the axis as writable; ResizeTo, SetAddress and Columns change the underlying
            // series directly.
            return false;
        }

        internal static int ReadAddress(object a)
        {
            return ((AxisSeries)a).Address;
        }

        internal static void WriteAddress(object a, int b)
        {
            ((AxisSeries)a).Address = b;
        }

        internal static int ReadColumns(object a)
        {
            return ((AxisSeries)a).Columns;
        }

        internal static void WriteColumns(object a, int b)
        {
            ((AxisSeries)a).Columns = b;
        }

        internal static int ReadSize(object a)
        {
            return ((AxisWrapper)a).GetSize();
        }

        internal static void WriteSize(object a, int b)
        {
            ((AxisWrapper)a).SetSize(b);
        }

        internal static object ReadItem(object a, int b)
        {
            return ((AxisWrapper)a)[b];
        }
    }
}
