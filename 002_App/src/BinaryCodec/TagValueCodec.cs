/*
 * Holds a set of integer flags and converts them to and from a byte buffer. ReadEntries parses a
 * tag-3 buffer taken from valueNode into the flags. WriteEntries rebuilds valueNode as a tag-4
 * buffer holding one tag-3 child: a width byte worked out from the highest set bit, then one or
 * two flag bytes, low byte first. Flags and HasFlag expose the integer as the TagFlags enum, and
 * ToString lists the names of the set bits followed by the raw value. The single flags field is
 * the only state, and every member reads or writes it.
 */
namespace BinaryCodec
{
    using System;
    using System.Globalization;
    using System.Text;
    using NamedItem = Encoding2.NamedItem;

    public class TagValueCodec : NamedItem
    {
        /// <summary>
        /// ReadEntries ORs bytes into this field without clearing it first, so bits already set
        /// before a read are kept.
        /// </summary>
        private int flags;

        public TagValueCodec(Encoding2.ByteBuffer buffer) : base(buffer)
        {
            Diagnostics2.Bootstrapper.Initialize();
        }

        public TagValueCodec(NamedItem other) : base(other)
        {
            Diagnostics2.Bootstrapper.Initialize();
        }

        public CertificateKeyUsage.TagFlags Flags
        {
            get
            {
                return (CertificateKeyUsage.TagFlags)this.flags;
            }
            set
            {
                // Convert.ToInt32 stores the enum's underlying integer value.
                this.flags = Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }
        }

        public override string Name { get { return Localization3.StringTable.GetFormatName(77108); } }

        protected override void ReadEntries()
        {
            Encoding2.ByteBuffer buffer = new Encoding2.ByteBuffer(valueNode.Value);

            // Any tag other than 3 is rejected before the bytes are read.
            if (buffer.GetTag() != 3) {
                throw new ArgumentException(Localization3.StringTable.GetFormatName(77130));
            }

            // Index 0 holds the width byte, so it is skipped. The remaining bytes are folded in
            // least-significant first.
            for (int i = 1; i < buffer.Value.Length; ++i) {
                this.flags |= buffer.Value[i] << (8 * (i - 1));
            }
        }

        protected override void WriteEntries()
        {
            valueNode = new Encoding2.ByteBuffer((byte)4);

            // Only the low 16 bits take part in the width calculation.
            ushort bits = (ushort)this.flags;

            // With no bits set, the fixed pair {7, 0} is written and the width loop is skipped.
            if (bits == 0) {
                valueNode.AddChild(new Encoding2.ByteBuffer((byte)3, new byte[] { 7, 0 }));
                return;
            }

            byte width = 15;

            // Shifts left until bit 15 is set, so width ends as the index of the highest set bit.
            // For flags 0x05 the top bit is bit 2, so after thirteen shifts width is 2. The loop
            // always stops because bits is non-zero here.
            while (width > 0 && (bits & 0x8000) != 0x8000) {
                bits <<= 1;
                width--;
            }

            // Up to 255 a single value byte is enough; flags 0x05 is written as {2, 5}.
            if (this.flags <= 255) {
                valueNode.AddChild(new Encoding2.ByteBuffer((byte)3, new byte[] { width, (byte)this.flags }));
                return;
            }

            // For two value bytes, width is counted within the high byte. Flags 0x0800 has its top
            // bit at 11, so width becomes 3 and the bytes are {3, 0x00, 0x08}, in the same
            // low-first order that ReadEntries folds back.
            width -= 8;

            valueNode.AddChild(new Encoding2.ByteBuffer((byte)3, new byte[] { width, (byte)this.flags, (byte)(this.flags >> 8) }));
        }

        public bool HasFlag(CertificateKeyUsage.TagFlags flag)
        {
            int value = Convert.ToInt32(flag, CultureInfo.InvariantCulture);
            // True only when every bit of flag is set; a zero flag always matches.
            return (value & this.flags) == value;
        }

        public override string ToString()
        {
            StringBuilder text = new StringBuilder();

            // Bits are tested in a fixed order, 128 down to 1 and then 2048. Each name after the
            // first is preceded by a separator string.
            if (this.HasFlag((CertificateKeyUsage.TagFlags)128)) {
                text.Append(Localization3.StringTable.GetFormatName(77186));
            }

            if (this.HasFlag((CertificateKeyUsage.TagFlags)64)) {
                if (text.Length > 0) text.Append(Localization3.StringTable.GetFormatName(77224));
                text.Append(Localization3.StringTable.GetFormatName(77234));
            }

            if (this.HasFlag((CertificateKeyUsage.TagFlags)32)) {
                if (text.Length > 0) text.Append(Localization3.StringTable.GetFormatName(77268));
                text.Append(Localization3.StringTable.GetFormatName(77278));
            }

            if (this.HasFlag((CertificateKeyUsage.TagFlags)16)) {
                if (text.Length > 0) text.Append(Localization3.StringTable.GetFormatName(77314));
                text.Append(Localization3.StringTable.GetFormatName(77324));
            }

            if (this.HasFlag((CertificateKeyUsage.TagFlags)8)) {
                if (text.Length > 0) text.Append(Localization3.StringTable.GetFormatName(77362));
                text.Append(Localization3.StringTable.GetFormatName(77372));
            }

            if (this.HasFlag((CertificateKeyUsage.TagFlags)4)) {
                if (text.Length > 0) text.Append(Localization3.StringTable.GetFormatName(77402));
                text.Append(Localization3.StringTable.GetFormatName(77412));
            }

            if (this.HasFlag((CertificateKeyUsage.TagFlags)2)) {
                if (text.Length > 0) text.Append(Localization3.StringTable.GetFormatName(77454));
                text.Append(Localization3.StringTable.GetFormatName(77464));
            }

            if (this.HasFlag((CertificateKeyUsage.TagFlags)1)) {
                if (text.Length > 0) text.Append(Localization3.StringTable.GetFormatName(77490));
                text.Append(Localization3.StringTable.GetFormatName(77500));
            }

            if (this.HasFlag((CertificateKeyUsage.TagFlags)2048)) {
                if (text.Length > 0) text.Append(Localization3.StringTable.GetFormatName(77532));
                text.Append(Localization3.StringTable.GetFormatName(77542));
            }

            // After the names, the raw flags value is formatted with an invariant-culture format
            // string between two fixed strings, and a newline ends the text.
            text.Append(Localization3.StringTable.GetFormatName(77572));
            text.Append(this.flags.ToString(Localization3.StringTable.GetFormatName(77578), CultureInfo.InvariantCulture));
            text.Append(Localization3.StringTable.GetFormatName(77586));
            text.Append(Environment.NewLine);

            return text.ToString();
        }
    }
}
