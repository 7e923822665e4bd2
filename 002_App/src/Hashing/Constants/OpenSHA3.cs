/*
 * Computes a 224-bit digest with the SHA-256 block compression. Sha256Hasher collects input from
 * HashCore into 64-byte blocks, and ProcessBlock folds each block into eight state words using the
 * round-constant table in Sha256Constants. HashFinal pads the tail, processes it and emits the
 * first seven state words big-endian. CryptoHashBase fixes the hash size at 224 bits and resolves
 * an algorithm by name through CryptoConfig, falling back to a new Sha256Hasher. The state, buffer
 * and byte count persist across HashCore calls until Initialize resets them.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace Hashing.Constants
{
    sealed internal partial class Sha256Constants
    {
        /// <summary>
        /// Typed as object, so ProcessBlock must cast it to uint[] before indexing; it holds one
        /// constant per compression round.
        /// </summary>
        public static readonly object RoundConstants;

        /// <summary>
        /// The 64 round constants of SHA-256 (FIPS 180-4, 4.2.2).
        /// </summary>
        static Sha256Constants()
        {
            RoundConstants = new uint[]
            {
                0x428a2f98, 0x71374491, 0xb5c0fbcf, 0xe9b5dba5, 0x3956c25b, 0x59f111f1, 0x923f82a4, 0xab1c5ed5,
                0xd807aa98, 0x12835b01, 0x243185be, 0x550c7dc3, 0x72be5d74, 0x80deb1fe, 0x9bdc06a7, 0xc19bf174,
                0xe49b69c1, 0xefbe4786, 0x0fc19dc6, 0x240ca1cc, 0x2de92c6f, 0x4a7484aa, 0x5cb0a9dc, 0x76f988da,
                0x983e5152, 0xa831c66d, 0xb00327c8, 0xbf597fc7, 0xc6e00bf3, 0xd5a79147, 0x06ca6351, 0x14292967,
                0x27b70a85, 0x2e1b2138, 0x4d2c6dfc, 0x53380d13, 0x650a7354, 0x766a0abb, 0x81c2c92e, 0x92722c85,
                0xa2bfe8a1, 0xa81a664b, 0xc24b8b70, 0xc76c51a3, 0xd192e819, 0xd6990624, 0xf40e3585, 0x106aa070,
                0x19a4c116, 0x1e376c08, 0x2748774c, 0x34b0bcb5, 0x391c0cb3, 0x4ed8aa4a, 0x5b9cca4f, 0x682e6ff3,
                0x748f82ee, 0x78a5636f, 0x84c87814, 0x8cc70208, 0x90befffa, 0xa4506ceb, 0xbef9a3f7, 0xc67178f2
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Sha256Constants()
        {
            // The empty InitializeInstance call runs only after EnsureInitialized has returned.
            EnsureInitialized();
            InitializeInstance(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void EnsureInitialized() => Diagnostics2.Bootstrapper.Initialize();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeArrayFromField(object array, RuntimeFieldHandle fieldHandle) => RuntimeHelpers.InitializeArray((Array)array, fieldHandle);
        internal static void InitializeInstance(object a) { }
    }
}

namespace Hashing.Sha256
{
    public class Sha256Hasher : CryptoHashBase
    {
        /// <summary>
        /// Used both as the block size in bytes and as the round count, since both equal 64.
        /// </summary>
        private const int BlockSizeBytes = 64;

        private uint[] state;
        /// <summary>
        /// Counts bytes already compressed; only ProcessBlock advances it, so bytes still waiting
        /// in buffer are not included.
        /// </summary>
        private ulong processedLength;
        private byte[] buffer;
        /// <summary>
        /// Number of valid bytes at the front of buffer, always below 64 between calls.
        /// </summary>
        private int bufferLength;
        /// <summary>
        /// Message schedule reused by every ProcessBlock call so no array is allocated per block.
        /// </summary>
        private uint[] schedule;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Sha256Hasher()
        {
            state = new uint[8];
            buffer = new byte[BlockSizeBytes];
            schedule = new uint[BlockSizeBytes];
            // The base constructor has already run, so the hash size is set before the state is
            // seeded here.
            Initialize();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private uint Ch(uint a, uint b, uint c) => (a & b) ^ (~a & c);

        [MethodImpl(MethodImplOptions.NoInlining)]
        private uint Maj(uint a, uint b, uint c) => (a & b) ^ (a & c) ^ (b & c);

        [MethodImpl(MethodImplOptions.NoInlining)]
        private uint SmallSigma0(uint a) => ((a >> 7) | (a << 25)) ^
            ((a >> 18) | (a << 14)) ^ (a >> 3);

        [MethodImpl(MethodImplOptions.NoInlining)]
        private uint SmallSigma1(uint a) => ((a >> 17) | (a << 15)) ^
            ((a >> 19) | (a << 13)) ^ (a >> 10);

        [MethodImpl(MethodImplOptions.NoInlining)]
        private uint BigSigma0(uint a) => ((a >> 2) | (a << 30)) ^
            ((a >> 13) | (a << 19)) ^ ((a >> 22) | (a << 10));

        [MethodImpl(MethodImplOptions.NoInlining)]
        private uint BigSigma1(uint a) => ((a >> 6) | (a << 26)) ^
            ((a >> 11) | (a << 21)) ^ ((a >> 25) | (a << 7));

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void HashCore(byte[] array, int ibStart, int cbSize)
        {
            // Marks the HashAlgorithm instance as mid-computation; HashFinal clears it.
            State = 1;

            if (bufferLength != 0)
            {
                // Too little data to complete the pending block: for example, 10 buffered bytes
                // plus 20 new ones stay buffered as 30.
                if (cbSize < BlockSizeBytes - bufferLength)
                {
                    CopyBytes(array, ibStart, buffer, bufferLength, cbSize);
                    bufferLength += cbSize;
                    return;
                }

                // Tops the buffer up to exactly 64 bytes, compresses it, then treats the rest of
                // the input as fresh data starting at a block boundary.
                int fill = BlockSizeBytes - bufferLength;
                CopyBytes(array, ibStart, buffer, bufferLength, fill);
                ProcessBlock(buffer, 0);
                bufferLength = 0;
                ibStart += fill;
                cbSize -= fill;
            }

            // Rounds cbSize down to a block multiple: 150 bytes gives two blocks (128 bytes)
            // compressed directly from the caller's array, with 22 left over.
            int fullBlocks = cbSize - (cbSize % BlockSizeBytes);
            for (int offset = 0; offset < fullBlocks; offset += BlockSizeBytes)
            {
                ProcessBlock(array, ibStart + offset);
            }

            if ((cbSize % BlockSizeBytes) == 0)
            {
                return;
            }

            // The leftover tail goes to the front of buffer, which is empty at this point.
            CopyBytes(array, fullBlocks + ibStart, buffer, 0, cbSize % BlockSizeBytes);
            bufferLength = cbSize % BlockSizeBytes;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override byte[] HashFinal()
        {
            byte[] hash = new byte[28];
            PadAndProcessFinal(buffer, 0, bufferLength);

            for (int word = 0; word < 7; word++)
            {
                for (int index = 0; index < 4; index++)
                {
                    // Big-endian output: index 0 takes bits 31 to 24 of each word, so state[0] =
                    // 0x01020304 yields bytes 01 02 03 04.
                    hash[(word * 4) + index] = (byte)(state[word] >> (24 - (index * 8)));
                }
            }

            State = 0;
            return hash;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Initialize()
        {
            processedLength = 0;
            bufferLength = 0;
            state[0] = 0xc1059ed8;
            state[1] = 0x367cd507;
            state[2] = 0x3070dd17;
            state[3] = 0xf70e5939;
            state[4] = 0xffc00b31;
            state[5] = 0x68581511;
            state[6] = 0x64f98fa7;
            state[7] = 0xbefa4fa4;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessBlock(byte[] data, int offset)
        {
            // Reads the shared table once per block; its 64 entries match the 64 rounds below.
            uint[] k = (uint[])Hashing.Constants.Sha256Constants.RoundConstants;
            uint[] w = schedule;
            // Advanced before compression, and PadAndProcessFinal reads processedLength before its
            // own ProcessBlock calls, so the encoded length covers only message bytes.
            processedLength += BlockSizeBytes;

            for (int t = 0; t < 16; t++)
            {
                // Loads the 16 message words big-endian, reading four bytes per word from offset.
                w[t] = (((uint)data[offset + (4 * t)]) << 24) |
                    (((uint)data[offset + (4 * t) + 1]) << 16) |
                    (((uint)data[offset + (4 * t) + 2]) << 8) | data[offset + (4 * t) + 3];
            }

            for (int t = 16; t < BlockSizeBytes; t++)
            {
                // Expands words 16 to 63 from earlier words; uint addition wraps modulo 2^32.
                w[t] = SmallSigma1(w[t - 2]) + w[t - 7] + SmallSigma0(w[t - 15]) + w[t - 16];
            }

            uint a = state[0];
            uint b = state[1];
            uint c = state[2];
            uint d = state[3];
            uint e = state[4];
            uint f = state[5];
            uint g = state[6];
            uint h = state[7];

            for (int t = 0; t < BlockSizeBytes; t++)
            {
                // All sums wrap modulo 2^32, which the compression relies on.
                uint t1 = h + BigSigma1(e) + Ch(e, f, g) + k[t] + w[t];
                uint t2 = BigSigma0(a) + Maj(a, b, c);
                h = g;
                g = f;
                f = e;
                e = d + t1;
                d = c;
                c = b;
                b = a;
                a = t1 + t2;
            }

            // Adds the working variables back into the chaining state rather than replacing it.
            state[0] += a;
            state[1] += b;
            state[2] += c;
            state[3] += d;
            state[4] += e;
            state[5] += f;
            state[6] += g;
            state[7] += h;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PadAndProcessFinal(byte[] data, int offset, int length)
        {
            ulong totalLength = processedLength + (ulong)length;
            // Leaves room for the 0x80 byte and the 8-byte length: a total of 20 bytes gives 36,
            // ending the padded message at 64.
            int padLength = BlockSizeBytes - 8 - (int)(totalLength % BlockSizeBytes);
            // A remainder of 56 to 63 leaves no room in the current block, so padding spills into
            // a second block: a remainder of 56 gives 0, then 64, for a 128-byte array.
            if (padLength < 1)
            {
                padLength += BlockSizeBytes;
            }

            // Always 64 or 128 bytes long, because the padding rounds length plus 8 up to a block
            // boundary.
            byte[] block = new byte[length + padLength + 8];
            for (int index = 0; index < length; index++)
            {
                block[index] = data[index + offset];
            }

            // padLength is at least 1, so this index is always inside the padding area.
            block[length] = 0x80;
            for (int index = length + 1; index < length + padLength; index++)
            {
                block[index] = 0;
            }

            // Converts bytes to bits; the shift wraps modulo 2^64 for inputs of 2^61 bytes or
            // more.
            WriteBigEndianLength(totalLength << 3, block, length + padLength);
            ProcessBlock(block, 0);

            // Only the 128-byte case needs a second compression.
            if ((length + padLength + 8) != BlockSizeBytes * 2)
            {
                return;
            }

            ProcessBlock(block, BlockSizeBytes);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void WriteBigEndianLength(ulong value, byte[] target, int offset)
        {
            // Most significant byte first: the value 24 gives seven zero bytes followed by 0x18.
            target[offset++] = (byte)(value >> 56);
            target[offset++] = (byte)(value >> 48);
            target[offset++] = (byte)(value >> 40);
            target[offset++] = (byte)(value >> 32);
            target[offset++] = (byte)(value >> 24);
            target[offset++] = (byte)(value >> 16);
            target[offset++] = (byte)(value >> 8);
            target[offset] = (byte)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetHashAlgorithm(object algorithm) => ((HashAlgorithm)algorithm).Initialize();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CopyBytes(object source, int sourceOffset, object destination,
            int destinationOffset, int count) => Buffer.BlockCopy((Array)source, sourceOffset, (Array)destination, destinationOffset, count);
    }
}

namespace Hashing
{
    public abstract partial class CryptoHashBase : HashAlgorithm
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CryptoHashBase()
        {
            EnsureStaticState();
            InitializeInstance(this);
            // Fixes the reported size at 224 bits, matching the 28-byte array HashFinal returns.
            HashSizeValue = 224;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static new CryptoHashBase Create() => (CryptoHashBase)ResolveAlgorithmObject(Localization3.StringTable.GetFormatName(62820));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CryptoHashBase ResolveAlgorithm(object name)
        {
            object algorithm = CreateFromName(name);
            if (algorithm == null)
            {
                // Used only when CryptoConfig returns null; a non-null result of another type
                // makes the cast below throw InvalidCastException.
                algorithm = new Hashing.Sha256.Sha256Hasher();
            }
            return (CryptoHashBase)algorithm;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void EnsureStaticState() => Diagnostics2.Bootstrapper.Initialize();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolveAlgorithmObject(object name) => ResolveAlgorithm(name);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateFromName(object name) => CryptoConfig.CreateFromName((string)name);
        internal static void InitializeInstance(object a) { }
    }
}
