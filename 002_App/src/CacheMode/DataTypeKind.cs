namespace CacheMode
{
    /// <summary>
    /// The type of a map's values as the editor's controls name it. The first seven members have
    /// the values of SollaBex.Core.Metadata.DataType, so DataFormatAdapter converts between the two
    /// by a cast. "LoHi" stores the low byte first: WordLoHi and LongLoHi are the DataType's
    /// ShortHL and IntHL, FloatLoHi its FloatLH (as DataFormatSequence reads them and
    /// MatrixEncoder writes them).
    /// </summary>
    public enum DataTypeKind
    {
        Byte = 1,
        WordLoHi = 2,
        WordHiLo = 3,
        LongLoHi = 4,
        LongHiLo = 5,
        FloatHiLo = 6,
        FloatLoHi = 7,

        // The data-type selector (RelaySwitch): byte, 16-bit, 32-bit, float; "Released" is the
        // low-byte-first order.
        Opened = Byte,
        Closed = WordHiLo,
        ClosedReleased = WordLoHi,
        Automatic = LongHiLo,
        AutomaticReleased = LongLoHi,
        Energized = FloatHiLo,
        EnergizedReleased = FloatLoHi,

        // Single bytes: the dump view's address snapping skips it.
        Raw = Byte,

        // Names that other files switch on, each a value of its own.
        Float = 16,
        SignedByte,
        UnsignedByte,
        SignedWord,
        UnsignedWord,
        SignedLong,
        UnsignedLong,
        Word,
        DWord,
        QWord,
        Double,
        Custom,
        Standard,
        DeleteEnabled,
        DeleteDisabled,
        PendingEnabled,
        PendingDisabled,
        Int16,
        UInt16,
        Int32,
        UInt32,
        Int64,
        UInt64
    }
}
