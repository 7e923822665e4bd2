using App.Dumps;
using App.Graphing.Formatting;
using Axes;
using AxisDisplay;
using FileBuffers;
using SollaBex.Core.Metadata;

namespace DeviceMessages
{
    /// <summary>
    /// A map axis whose labels are values stored in the dump (an AxisValueView).
    /// </summary>
    public class DeviceRecord : Items3.Axis
    {
        private readonly AxisValueView view;
        private bool enabled;

        public DeviceRecord(AxisValueView view)
        {
            this.view = view;
        }

        /// <summary>
        /// A new axis of size values at address, read from the file's buffer in the given format.
        /// </summary>
        public DeviceRecord(int size, int address, BufferedFile file, DataFormatAdapter format)
            : this(new AxisValueView(new AxisData { Size = size, Address = address, IsSourceDump = true, Format = format.Format }, file?.GetData() as DumpBuffer))
        {
        }

        public int Address
        {
            get => view.Address;
            set => view.Address = value;
        }

        public string Name
        {
            get => view.Name;
            set => view.Name = value;
        }

        /// <summary>
        /// The axis's units.
        /// </summary>
        public string GetName() => view.GetUnits();

        public void SetName(string units) => view.SetUnits(units);

        public bool GetEnabled() => enabled;

        public void SetEnabled(bool value) => enabled = value;

        public DataFormatAdapter GetFormat() => new DataFormatAdapter(view.GetFormat());

        public void SetFormat(DataFormatAdapter format) => view.SetFormat(format.Format);

        public int Size => view.GetSize();

        public void SetSize(int size) => view.SetSize(size);

        public bool IsReadOnly() => false;

        public string this[int index] => view[index];

        public AxisWrapper Cursor() => view;
    }
}
