/*
 * Keeps a byte-level modified copy of a dump next to its original, and converts between that copy
 * and difference runs keyed by start offset. An instance built from a diff dictionary holds only
 * that diff until Init receives the original. Init copies the original's bytes, adds each stored
 * difference, then drops the diff. An instance built from an original starts as an unchanged copy.
 * ExportDiff compares Data with the original byte by byte and returns each maximal run of
 * differing bytes. The copy constructor works only after any pending diff has been applied.
 */
using System.Runtime.CompilerServices;

namespace SollaBex.Core
{
    [Markup.GuidAttribute("A498BBC7-E53E-44F6-84AA-50C8C0BC4A99")]
    public class DumpDiffData : Common.GuidIdentified<DumpDiffData>
    {
        public System.Guid OriginalDump { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; } = default;

        public byte[] Data { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; } = default;

        /// <summary>
        /// Stored as object and cast back to DumpData in ExportDiff; it is set by Init, by the
        /// original-taking constructor, or copied by the copy constructor.
        /// </summary>
        private object _originalDump;

        /// <summary>
        /// A non-null value means the diff from the first constructor has not yet been applied by
        /// Init.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, DifferenceChunk> _deserializedDiff;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DumpDiffData(System.Collections.Generic.Dictionary<int, DifferenceChunk> diff) : base()
        {
            _deserializedDiff = diff;
        }

        /// <summary>
        /// A modified copy of the given original, with no changes yet.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DumpDiffData(DumpData original, System.Guid originalDump) : base()
        {
            _originalDump = original;
            OriginalDump = originalDump;
            Data = System.Linq.Enumerable.ToArray<byte>(original);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Init(DumpData d)
        {
            // Init only works on an instance created from a diff. A second call fails here too,
            // because the diff is cleared at the end.
            if (_deserializedDiff == null)
                throw new System.InvalidOperationException(Localization3.StringTable.GetFormatName(187906));

            _originalDump = d;
            Data = System.Linq.Enumerable.ToArray<byte>(d);

            if (_deserializedDiff != null && GetDiffCount(_deserializedDiff) > 0)
            {
                foreach (var keyValuePair in _deserializedDiff)
                {
                    for (var i = 0; i < keyValuePair.Value.Size; i++)
                    {
                        var offs = keyValuePair.Key + i;
                        // The short difference is added and the sum is truncated to a byte; e.g.
                        // original 200 with stored difference -150 gives 50.
                        var b = Data[offs] + keyValuePair.Value.Difference[i];
                        Data[offs] = (byte)b;
                    }
                }
            }

            _deserializedDiff = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public System.Collections.Generic.Dictionary<int, DifferenceChunk> ExportDiff()
        {
            var original = (DumpData)_originalDump;
            var chunks = new System.Collections.Generic.Dictionary<int, DifferenceChunk>();
            // -1 means no run is open; otherwise this holds the start offset of the current run of
            // differing bytes.
            var chunkOff = -1;

            System.Action<int> collectDifference = delegate(int off)
            {
                if (chunkOff == -1)
                    return;

                // The run spans from chunkOff up to but not including off; e.g. if bytes 3 and 4
                // differ and 5 matches, the chunk has key 3 and size 2.
                var array = new short[off - chunkOff];
                for (var i = 0; i < off - chunkOff; i++)
                    array[i] = (short)(Data[chunkOff + i] - original[chunkOff + i]);

                chunks.Add(chunkOff, new DifferenceChunk
                {
                    Difference = array,
                    Size = array.Length
                });
                chunkOff = -1;
            };

            for (var i = 0; i < original.Size; i++)
            {
                if (chunkOff == -1)
                {
                    if (original[i] != Data[i])
                        chunkOff = i;
                }
                else if (original[i] == Data[i])
                {
                    collectDifference(i);
                }
            }

            // Closes a run that reaches the end of the original; it does nothing if no run is
            // open.
            collectDifference(original.Size);
            return chunks;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DumpDiffData(DumpDiffData other) : base()
        {
            // Cloning is refused while a diff is pending, because Data has not been built from an
            // original yet.
            if (other._deserializedDiff != null)
                throw new System.InvalidOperationException();

            _originalDump = other._originalDump;
            OriginalDump = other.OriginalDump;
            Data = new byte[other.Data.Length];
            CopyBytes(other.Data, Data, Data.Length);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDiffCount(object a) =>
            ((System.Collections.Generic.Dictionary<int, DifferenceChunk>)a).Count;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CopyBytes(object a, object b, int c) =>
            System.Array.Copy((byte[])a, (byte[])b, c);
    }
}
