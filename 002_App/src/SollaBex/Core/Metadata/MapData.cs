/*
 * Holds the description of one map: two axes, a value range, a data format, units, an address, a
 * name and two display flags, with a Guid attribute on the class. The default constructor builds
 * fresh axes and a fresh format and takes the range from that format. The copy constructor
 * duplicates the axes and the format into new objects and copies the remaining values. All other
 * members are plain get/set properties with no checks.
 */
using System;
using Common;
using Markup;

namespace SollaBex.Core.Metadata
{
	[Guid("29487372-31D6-42AE-AE4B-B3C2E120B161")]
    public class MapData : GuidIdentified<MapData>
    {
        private AxisData _xAxis;
        private AxisData _yAxis;
        private double _minimum;
        private double _maximum;
        private bool _swapAxis;
        private bool _inverse;
        private DataFormat _format;
        private string _units;
        private int _address;
        private bool _system;
        private string _name;

        public AxisData XAxis
        {
            get { return _xAxis; }
            set { _xAxis = value; }
        }

        public AxisData YAxis
        {
            get { return _yAxis; }
            set { _yAxis = value; }
        }

        /// <summary>
        /// Nothing keeps Minimum at or below Maximum; each setter stores whatever value it is
        /// given.
        /// </summary>
        public double Minimum
        {
            get { return _minimum; }
            set { _minimum = value; }
        }

        public double Maximum
        {
            get { return _maximum; }
            set { _maximum = value; }
        }

        public bool SwapAxis
        {
            get { return _swapAxis; }
            set { _swapAxis = value; }
        }

        public bool Inverse
        {
            get { return _inverse; }
            set { _inverse = value; }
        }

        /// <summary>
        /// Minimum and Maximum start at the limits of a default DataFormat, so a new map's limits
        /// match its format; the axes start as default axes.
        /// </summary>
        public MapData()
        {
            XAxis = new AxisData();
            YAxis = new AxisData();
            SwapAxis = false;
            Format = new DataFormat();
            // Format must be assigned before these two lines, because it is still null until then
            // and reading its limits would throw.
            Minimum = Format.Minimum;
            Maximum = Format.Maximum;
        }

        /// <summary>
        /// Copies the axes and the format into new objects, so changes to the copy do not reach the
        /// source.
        /// </summary>
        public MapData(MapData other)
        {
            // other is dereferenced without a check, so passing null throws
            // NullReferenceException.
            this.XAxis = new AxisData(other.XAxis);
            this.YAxis = new AxisData(other.YAxis);
            this.Minimum = other.Minimum;
            this.Maximum = other.Maximum;
            this.Format = new DataFormat(other.Format);
            this.Address = other.Address;
            // Name and Units end up sharing the source's string instances, which is harmless
            // because strings cannot change in place.
            this.Name = other.Name;
            this.Units = other.Units;
            this.Inverse = other.Inverse;
            this.SwapAxis = other.SwapAxis;
            this.System = other.System;
        }

        /// <summary>
        /// Replacing Format later does not update Minimum or Maximum; only the default constructor
        /// copies the limits from it.
        /// </summary>
        public DataFormat Format
        {
            get { return _format; }
            set { _format = value; }
        }

        public string Units
        {
            get { return _units; }
            set { _units = value; }
        }

        public int Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public bool System
        {
            get { return _system; }
            set { _system = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }
}
