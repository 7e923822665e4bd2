/*
 * Implements the RC4 stream cipher as both a SymmetricAlgorithm and its own ICryptoTransform, so
 * one object holds the key, the 256-byte permutation state and the two stream indices. Setting
 * Key, directly or through CreateEncryptor, runs the key schedule. TransformBlock and
 * TransformFinalBlock check their arguments and then call Transform, which XORs each input byte
 * with the next keystream byte. The state advances with every byte and carries over between calls,
 * so data must pass through in order. Because XOR is its own inverse, the same keystream both
 * encrypts and decrypts.
 */
using System; using System.Collections.Generic; using System.Linq; using System.Text; using System.Threading.Tasks; using System.Runtime.CompilerServices; using System.Security.Cryptography; using System.IO; using System.ComponentModel;

namespace App.Cryptography.Rc4
{
    public class Rc4CryptoTransform : SymmetricAlgorithm, ICryptoTransform
    {
        /// <summary>
        /// keyBytes holds the key copy fed to the key schedule and is wiped on Dispose. state is
        /// the permutation. index1 and index2 are the stream positions that persist between
        /// Transform calls.
        /// </summary>
        private object keyBytes = null; private object state = new byte[256]; private byte index1 = 0; private byte index2 = 0; private bool isDisposed = false;

        public override byte[] Key
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // A key is created lazily on first read, and callers get a clone so they cannot
                // change the stored key.
                if (KeyValue == null) GenerateKey();
                return (byte[])KeyValue.Clone();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (value == null) throw new ArgumentNullException(Localization3.StringTable.GetFormatName(57838));
                // KeyValue and keyBytes share one clone. Rekeying here also resets both indices,
                // so assigning Key restarts the keystream from the beginning.
                keyBytes = KeyValue = (byte[])value.Clone();
                InitializeState((byte[])keyBytes);
            }
        }
        /// <summary>
        /// Not reusable, because the keystream position keeps advancing and is never rewound after
        /// a final block.
        /// </summary>
        public bool CanReuseTransform { [MethodImpl(MethodImplOptions.NoInlining)] get { return false; } }
        public bool CanTransformMultipleBlocks { [MethodImpl(MethodImplOptions.NoInlining)] get { return true; } }
        /// <summary>
        /// A block size of 1 makes the transform byte-oriented, so any byte count is accepted and
        /// no padding is added.
        /// </summary>
        public int InputBlockSize { [MethodImpl(MethodImplOptions.NoInlining)] get { return 1; } }
        public int OutputBlockSize { [MethodImpl(MethodImplOptions.NoInlining)] get { return 1; } }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // Repeated Dispose calls do nothing; after the first call, state is null.
            if (isDisposed) return;
            index1 = 0;
            index2 = 0;
            if (keyBytes != null)
            {
                Array.Clear((Array)keyBytes, 0, ((Array)keyBytes).Length);
                keyBytes = null;
            }
            Array.Clear((Array)state, 0, ((Array)state).Length);
            state = null;
            GC.SuppressFinalize(this);
            isDisposed = true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override ICryptoTransform CreateEncryptor(byte[] rgbKey, byte[] rgbIV)
        {
            // rgbIV is ignored because the cipher state depends only on the key.
            Key = rgbKey; return this;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override ICryptoTransform CreateDecryptor(byte[] rgbKey, byte[] rgbIV)
        {
            Key = rgbKey; return (ICryptoTransform)CreateEncryptor();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GenerateIV() { IV = new byte[0]; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GenerateKey() { KeyValue = (byte[])SecureRandomBytes.RandomNumberSource.GetRandomBytes(KeySizeValue >> 3); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeState(byte[] key)
        {
            // Byte arithmetic wraps modulo 256, which keeps every index inside the state.
            byte keyIndex = 0, swapIndex = 0;
            for (int n = 0; n < 256; n++)
            {
                ((byte[])state)[n] = (byte)n;
            }
            index1 = 0;
            index2 = 0;
            // Each position is swapped with one chosen by the running sum of a key byte and the
            // state value. keyIndex cycles through the key, so a 5-byte key is read as
            // 0,1,2,3,4,0,… An empty key throws on key[0].
            for (int n = 0; n < 256; n++)
            {
                swapIndex = (byte)(key[keyIndex] + ((byte[])state)[n] + swapIndex);
                byte temp = ((byte[])state)[n];
                ((byte[])state)[n] = ((byte[])state)[swapIndex];
                ((byte[])state)[swapIndex] = temp;
                keyIndex = (byte)((keyIndex + 1) % key.Length);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ValidateInput(byte[] inputBuffer, int inputOffset, int inputCount)
        {
            if (inputBuffer == null) throw new ArgumentNullException(Localization3.StringTable.GetFormatName(57848));
            if (inputOffset < 0) throw new ArgumentOutOfRangeException(Localization3.StringTable.GetFormatName(57874), Localization3.StringTable.GetFormatName(57900));
            if (inputCount < 0) throw new ArgumentOutOfRangeException(Localization3.StringTable.GetFormatName(57910), Localization3.StringTable.GetFormatName(57934));
            // Comparing against length minus count avoids overflowing offset plus count; with
            // length 10 and count 4, offsets 0 to 6 pass.
            if (inputOffset > inputBuffer.Length - inputCount)
                throw new ArgumentException(Localization3.StringTable.GetFormatName(57944), (string)TextHelpers.TextFormatHelper.AsString(Localization3.StringTable.GetFormatName(57970)));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            ValidateInput(inputBuffer, inputOffset, inputCount);
            if (outputBuffer == null) throw new ArgumentNullException(Localization3.StringTable.GetFormatName(57990));
            if (outputOffset < 0) throw new ArgumentOutOfRangeException(Localization3.StringTable.GetFormatName(58018), Localization3.StringTable.GetFormatName(58046));
            // The output buffer must hold inputCount bytes starting at outputOffset, checked the
            // same overflow-free way.
            if (outputOffset > outputBuffer.Length - inputCount)
                throw new ArgumentException(Localization3.StringTable.GetFormatName(58056), (string)TextHelpers.TextFormatHelper.AsString(Localization3.StringTable.GetFormatName(58084)));
            return Transform(inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int Transform(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            for (int n = 0; n < inputCount; n++)
            {
                // For each byte, index1 advances, state[index1] is added into index2, and the two
                // entries are swapped. The entry at the sum of the swapped values is the keystream
                // byte.
                index1++;
                index2 = (byte)(((byte[])state)[index1] + index2);
                byte temp = ((byte[])state)[index1];
                ((byte[])state)[index1] = ((byte[])state)[index2];
                ((byte[])state)[index2] = temp;
                byte keyStreamIndex = (byte)(((byte[])state)[index1] + ((byte[])state)[index2]);
                outputBuffer[outputOffset + n] = (byte)(inputBuffer[inputOffset + n] ^ ((byte[])state)[keyStreamIndex]);
            }
            // All bytes are always reported as processed, since nothing is buffered.
            return inputCount;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
        {
            ValidateInput(inputBuffer, inputOffset, inputCount);
            // Exactly inputCount bytes are allocated. A count of zero returns an empty array and
            // leaves the state untouched.
            byte[] output = new byte[inputCount];
            Transform(inputBuffer, inputOffset, inputCount, output, 0);
            return output;
        }
    }
}
