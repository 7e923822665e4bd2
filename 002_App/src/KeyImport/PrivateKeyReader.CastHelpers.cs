/*
 * Gives the private key reader a set of one-step helpers: most take their receiver and arguments
 * as object, cast them to a concrete type and make a single call, returning the result as object
 * or as a value type. A wrong runtime type throws InvalidCastException at the cast, while a null
 * receiver passes the cast and then fails with NullReferenceException on the member access. The
 * helpers cover byte buffers, key containers and encrypted key info, the nested DerivationState
 * with its password, salt and iteration count and its cipher key, IV and MAC key bytes, symmetric
 * ciphers and HMAC, non-generic collections, and file streams. NoInlining keeps each helper a
 * separate method that the JIT does not fold into its callers. For a cipher, the Key, IV and Mode
 * must be set before GetDecryptor or GetEncryptor, because the parameterless CreateDecryptor and
 * CreateEncryptor use the algorithm's settings at the time of the call.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace KeyImport
{
    public partial class PrivateKeyReader : System.ICloneable
    {
        /// <summary>
        /// Returns the Value of an Encoding2.ByteBuffer. The argument must be that type or null,
        /// and a null argument fails on the property read rather than at the cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object GetBinaryValue(System.Object buffer)
        {
            return ((Encoding2.ByteBuffer)buffer).Value;
        }

        /// <summary>
        /// Reads the PrivateKey property of a Security2.Pkcs.DsaKeyContainer. SetPrivateKey further
        /// down is its counterpart and takes a byte array.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object GetPrivateKey(System.Object container)
        {
            return ((Security2.Pkcs.DsaKeyContainer)container).PrivateKey;
        }

        /// <summary>
        /// Forwards a container and a DSAParameters value to the static DsaKeyContainer.DecodeDsa.
        /// DSAParameters is a struct, so the callee gets its own copy of the fields, but the byte
        /// arrays inside are the same references.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object ImportDsaParameters(System.Object container, System.Security.Cryptography.DSAParameters parameters)
        {
            return Security2.Pkcs.DsaKeyContainer.DecodeDsa(container, parameters);
        }

        /// <summary>
        /// ArrayList.Add returns the index the item landed at, which equals the old Count: adding
        /// to a list that holds two items returns 2. Null items are accepted and counted.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Int32 ListAdd(System.Object list, System.Object item)
        {
            return ((System.Collections.ArrayList)list).Add(item);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object DecodeRsa(System.Object container)
        {
            return Security2.Pkcs.DsaKeyContainer.DecodeRsa(container);
        }

        /// <summary>
        /// Array.Clear resets length elements, starting at index, to their default value, which is
        /// zero for a byte array, so key or password bytes can be wiped in place. Passing index 0
        /// and the array's full length clears everything, and a range outside the array throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearArray(System.Object array, System.Int32 index, System.Int32 length)
        {
            System.Array.Clear((System.Array)array, index, length);
        }

        /// <summary>
        /// The next four helpers read the parts of a Security2.Pkcs.EncryptedPrivateKeyInfo: the
        /// algorithm from GetAlgorithm, the encrypted bytes, the iteration count and the salt.
        /// SetEncryptionAlgorithm, SetDerivedIterations and SetEncryptedData further down are the
        /// matching setters.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object GetEncryptionAlgorithm(System.Object keyInfo)
        {
            return ((Security2.Pkcs.EncryptedPrivateKeyInfo)keyInfo).GetAlgorithm();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object GetEncryptedData(System.Object keyInfo)
        {
            return ((Security2.Pkcs.EncryptedPrivateKeyInfo)keyInfo).GetEncryptedData();
        }

        /// <summary>
        /// The count comes back as an int. SetIterationCount copies such a value into a
        /// DerivationState, whose setter stores it without checking for zero or negative values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Int32 GetIterationCount(System.Object keyInfo)
        {
            return ((Security2.Pkcs.EncryptedPrivateKeyInfo)keyInfo).IterationCount;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object GetSalt(System.Object keyInfo)
        {
            return ((Security2.Pkcs.EncryptedPrivateKeyInfo)keyInfo).GetSalt();
        }

        /// <summary>
        /// MoveNext must return true before Current is valid, and it returns false once the
        /// sequence is exhausted. Non-generic collection enumerators typically throw
        /// InvalidOperationException if their collection changed after they were created.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Boolean AdvanceEnumerator(System.Object enumerator)
        {
            return ((System.Collections.IEnumerator)enumerator).MoveNext();
        }

        /// <summary>
        /// Calls Dispose through the IDisposable interface, so the same helper serves streams,
        /// transforms and algorithms. A null argument throws NullReferenceException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DisposeObject(System.Object disposable)
        {
            ((System.IDisposable)disposable).Dispose();
        }

        /// <summary>
        /// ArrayList.ReadOnly returns a wrapper over the same list, not a copy. Later changes to
        /// the underlying list show through the wrapper, while Add, Remove or index assignment on
        /// the wrapper throws NotSupportedException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object MakeReadOnlyList(System.Object list)
        {
            return System.Collections.ArrayList.ReadOnly((System.Collections.ArrayList)list);
        }

        /// <summary>
        /// CollectionBase.Clear removes every item and runs the concrete collection's OnClear and
        /// OnClearComplete hooks around the removal.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearCollection(System.Object collection)
        {
            ((System.Collections.CollectionBase)collection).Clear();
        }

        /// <summary>
        /// GetContent, GetContentType, SetContentType, GetContentNode and SetContent all target
        /// CryptoUtilityNamespace.CipherUtilities.AttributeSet and differ only in the member they
        /// reach.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object GetContent(System.Object attributes)
        {
            return ((CryptoUtilityNamespace.CipherUtilities.AttributeSet)attributes).GetContent();
        }

        /// <summary>
        /// Casts the item to ByteSegmentNamespace.AsnKeyData before calling Add4, so an item of any
        /// other type fails at the cast instead of inside the collection. The int result is
        /// whatever Add4 returns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Int32 AddKeyData(System.Object collection, System.Object keyData)
        {
            return ((App.Sequences.ItemCollection)collection).Add4((ByteSegmentNamespace.AsnKeyData)keyData);
        }

        /// <summary>
        /// RandomNumberGenerator.Create returns the platform's default cryptographically strong
        /// generator. Pair it with FillRandomBytes, and dispose it through DisposeObject when
        /// finished.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object CreateRandomGenerator()
        {
            return System.Security.Cryptography.RandomNumberGenerator.Create();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Byte GetTag(System.Object buffer)
        {
            return ((Encoding2.ByteBuffer)buffer).GetTag();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object GetContentType(System.Object attributes)
        {
            return ((CryptoUtilityNamespace.CipherUtilities.AttributeSet)attributes).GetContentType();
        }

        /// <summary>
        /// Both operands are cast to string first, so the string operator compares their contents
        /// ordinally instead of comparing object references: "abc" held in two different string
        /// instances compares equal. Two nulls are equal, and null against any string, even "", is
        /// unequal, so NotEqualStrings(null, "") returns true.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Boolean NotEqualStrings(System.Object left, System.Object right)
        {
            return (System.String)left != (System.String)right;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Int32 GetChildCount(System.Object buffer)
        {
            return ((Encoding2.ByteBuffer)buffer).GetChildCount();
        }

        /// <summary>
        /// DecodeOid and EncodeOid go through the static Encoding2.ValueConverter, as do
        /// DecodeInteger and EncodeInteger further down.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object DecodeOid(System.Object value)
        {
            return Encoding2.ValueConverter.DecodeOid(value);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Int32 DecodeInteger(System.Object value)
        {
            return Encoding2.ValueConverter.DecodeInteger(value);
        }

        /// <summary>
        /// Uses the same value semantics as NotEqualStrings, so for the same two arguments
        /// EqualStrings always returns the negation of NotEqualStrings.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Boolean EqualStrings(System.Object left, System.Object right)
        {
            return (System.String)left == (System.String)right;
        }

        /// <summary>
        /// Finalize is protected on System.Object, so it is looked up with the Instance and
        /// NonPublic binding flags. MethodInfo.Invoke dispatches virtually, so the target's most
        /// derived finalizer override runs synchronously on the calling thread. The call does not
        /// stop the garbage collector from running the finalizer again later. An exception thrown
        /// by the finalizer arrives wrapped in TargetInvocationException, and a null target throws
        /// TargetException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void FinalizeObject(System.Object target)
        {
            typeof(System.Object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(target, null);
        }

        /// <summary>
        /// The next four helpers load a DerivationState: the salt and password as byte arrays, the
        /// iteration count, or the password as a string. A value for the salt or the password bytes
        /// that is not a byte[] fails at the cast, while null passes the cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetSaltBytes(System.Object state, System.Object salt)
        {
            ((PrivateKeyReader.DerivationState)state).SetSalt((System.Byte[])salt);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetPasswordBytes(System.Object state, System.Object password)
        {
            ((PrivateKeyReader.DerivationState)state).SetPasswordBytes((System.Byte[])password);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetIterationCount(System.Object state, System.Int32 count)
        {
            ((PrivateKeyReader.DerivationState)state).IterationCount = count;
        }

        /// <summary>
        /// Reaches DerivationState.SetPassword, which stores the string in the password field that
        /// GetPassword reads back. A null password is stored as null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetPassword(System.Object state, System.Object password)
        {
            ((PrivateKeyReader.DerivationState)state).SetPassword((System.String)password);
        }

        /// <summary>
        /// String concatenation treats null as empty: ConcatStrings("key", null) returns "key", and
        /// two nulls give "".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object ConcatStrings(System.Object first, System.Object second)
        {
            return ((System.String)first + (System.String)second);
        }

        /// <summary>
        /// SymmetricAlgorithm.Create resolves the name through CryptoConfig and returns null when
        /// it does not recognise the name. A null result passes the casts in SetSymmetricKey, SetIV
        /// and SetCipherMode and then throws NullReferenceException there, so an unknown algorithm
        /// name shows up one step after the lookup.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object CreateSymmetricAlgorithm(System.Object algorithmName)
        {
            return System.Security.Cryptography.SymmetricAlgorithm.Create((System.String)algorithmName);
        }

        /// <summary>
        /// Passes length to DerivationState.DeriveIv. The array it returns goes to SetIV, whose IV
        /// setter requires exactly the cipher's block size, for example 16 bytes for AES. Any other
        /// size throws CryptographicException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object GetIvBytes(System.Object state, System.Int32 length)
        {
            return ((PrivateKeyReader.DerivationState)state).DeriveIv(length);
        }

        /// <summary>
        /// The Key setter checks the array against the algorithm's LegalKeySizes and throws
        /// CryptographicException on a mismatch. AES accepts 16, 24 or 32 bytes, so the array from
        /// GetKeyBytes must have one of those lengths.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetSymmetricKey(System.Object algorithm, System.Object key)
        {
            ((System.Security.Cryptography.SymmetricAlgorithm)algorithm).Key = (System.Byte[])key;
        }

        /// <summary>
        /// Passes length to DerivationState.DeriveCipherKey and returns the result untyped, ready
        /// for SetSymmetricKey.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object GetKeyBytes(System.Object state, System.Int32 length)
        {
            return ((PrivateKeyReader.DerivationState)state).DeriveCipherKey(length);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetIV(System.Object algorithm, System.Object iv)
        {
            ((System.Security.Cryptography.SymmetricAlgorithm)algorithm).IV = (System.Byte[])iv;
        }

        /// <summary>
        /// Mode must be set before GetDecryptor or GetEncryptor, because a transform that already
        /// exists keeps the mode it was built with. An unsupported mode is rejected either by the
        /// setter or when the transform is created, depending on the algorithm.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetCipherMode(System.Object algorithm, System.Security.Cryptography.CipherMode mode)
        {
            ((System.Security.Cryptography.SymmetricAlgorithm)algorithm).Mode = mode;
        }

        /// <summary>
        /// The parameterless CreateDecryptor uses the Key and IV current at the time of the call,
        /// so SetSymmetricKey and SetIV must come first. Changing them afterwards does not affect
        /// the transform already returned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object GetDecryptor(System.Object algorithm)
        {
            return ((System.Security.Cryptography.SymmetricAlgorithm)algorithm).CreateDecryptor();
        }

        /// <summary>
        /// TransformFinalBlock processes count bytes starting at offset in one call and returns a
        /// new array. When decrypting, count must be a multiple of the block size. With the default
        /// PKCS7 padding the padding is stripped: 32 ciphertext bytes with 16-byte blocks yield 16
        /// to 31 plaintext bytes. A wrong key or IV usually surfaces here as a
        /// CryptographicException for invalid padding.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object FinishTransform(System.Object transform, System.Object data, System.Int32 offset, System.Int32 count)
        {
            return ((System.Security.Cryptography.ICryptoTransform)transform).TransformFinalBlock((System.Byte[])data, offset, count);
        }

        /// <summary>
        /// SymmetricAlgorithm.Clear releases the algorithm's resources in the same way as Dispose.
        /// It belongs after the last transform created from the algorithm has been used.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearAlgorithm(System.Object algorithm)
        {
            ((System.Security.Cryptography.SymmetricAlgorithm)algorithm).Clear();
        }

        /// <summary>
        /// Reads the algorithm and the encrypted content from a
        /// CryptoUtilityNamespace.CipherUtilities.CertificateInfo, the same pair that
        /// EncryptedPrivateKeyInfo exposes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object GetContentAlgorithm(System.Object certificate)
        {
            return ((CryptoUtilityNamespace.CipherUtilities.CertificateInfo)certificate).GetAlgorithm();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object GetEncryptedContent(System.Object certificate)
        {
            return ((CryptoUtilityNamespace.CipherUtilities.CertificateInfo)certificate).GetEncryptedContent();
        }

        /// <summary>
        /// Like CreateDecryptor, CreateEncryptor uses the current Key, IV and Mode. If no IV was
        /// set, reading the IV generates a random one, and that IV is then needed again for
        /// decryption.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object GetEncryptor(System.Object algorithm)
        {
            return ((System.Security.Cryptography.SymmetricAlgorithm)algorithm).CreateEncryptor();
        }

        /// <summary>
        /// GetCollectionEnumerator, AdvanceCollectionEnumerator and GetCurrentKeyData work on
        /// App.Sequences.ItemCollection and its Enumerator2. The enumerator is passed between them
        /// as object, and each cast requires exactly those types.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object GetCollectionEnumerator(System.Object collection)
        {
            return ((App.Sequences.ItemCollection)collection).GetEnumerator4();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object GetCurrentKeyData(System.Object enumerator)
        {
            return ((App.Sequences.ItemCollection.Enumerator2)enumerator).GetCurrent();
        }

        /// <summary>
        /// GetAlgorithmParameters, GetEncodedData and GetRawData read a
        /// ByteSegmentNamespace.AsnKeyData. GetEncodedData returns the result of its GetPublicKey.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object GetAlgorithmParameters(System.Object keyData)
        {
            return ((ByteSegmentNamespace.AsnKeyData)keyData).KeyAlgorithmParameters;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object GetEncodedData(System.Object keyData)
        {
            return ((ByteSegmentNamespace.AsnKeyData)keyData).GetPublicKey();
        }

        /// <summary>
        /// With includePrivateParameters set to true, the export includes the private value X and
        /// throws CryptographicException when the key has only public parts. With false, it exports
        /// P, Q, G and Y only.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Security.Cryptography.DSAParameters ExportDsaParameters(System.Object dsa, System.Boolean includePrivateParameters)
        {
            return ((System.Security.Cryptography.DSA)dsa).ExportParameters(includePrivateParameters);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Boolean AdvanceCollectionEnumerator(System.Object enumerator)
        {
            return ((App.Sequences.ItemCollection.Enumerator2)enumerator).Advance();
        }

        /// <summary>
        /// The name is cast to string before SetAlgorithm is called, so an argument of any other
        /// type fails at the cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetKeyAlgorithm(System.Object container, System.Object name)
        {
            ((Security2.Pkcs.DsaKeyContainer)container).SetAlgorithm((System.String)name);
        }

        /// <summary>
        /// EncodeRsa and EncodeDsa forward to static members of Security2.Pkcs.DsaKeyContainer and
        /// return their results untyped.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object EncodeRsa(System.Object data)
        {
            return Security2.Pkcs.DsaKeyContainer.EncodeRsa(data);
        }

        /// <summary>
        /// The private key must be a byte array or null, and any other type throws
        /// InvalidCastException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetPrivateKey(System.Object container, System.Object key)
        {
            ((Security2.Pkcs.DsaKeyContainer)container).PrivateKey = (System.Byte[])key;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object EncodeDsa(System.Object data)
        {
            return Security2.Pkcs.DsaKeyContainer.EncodeDsa(data);
        }

        /// <summary>
        /// Setters paired with the EncryptedPrivateKeyInfo readers above. EncodeKeyInfo serializes
        /// the object through its GetBytes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetEncryptionAlgorithm(System.Object keyInfo, System.Object name)
        {
            ((Security2.Pkcs.EncryptedPrivateKeyInfo)keyInfo).SetAlgorithm((System.String)name);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDerivedIterations(System.Object keyInfo, System.Int32 count)
        {
            ((Security2.Pkcs.EncryptedPrivateKeyInfo)keyInfo).IterationCount = count;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object EncodePrivateKeyInfo(System.Object container)
        {
            return ((Security2.Pkcs.DsaKeyContainer)container).GetBytes();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetEncryptedData(System.Object keyInfo, System.Object secret)
        {
            ((Security2.Pkcs.EncryptedPrivateKeyInfo)keyInfo).SetEncryptedData((System.Byte[])secret);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object EncodeOid(System.Object value)
        {
            return Encoding2.ValueConverter.EncodeOid(value);
        }

        /// <summary>
        /// Casts both arguments to Encoding2.ByteBuffer, calls AddChild on the first with the
        /// second, and returns that call's result.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object AddChild(System.Object first, System.Object second)
        {
            return ((Encoding2.ByteBuffer)first).AddChild((Encoding2.ByteBuffer)second);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object EncodeKeyInfo(System.Object keyInfo)
        {
            return ((Security2.Pkcs.EncryptedPrivateKeyInfo)keyInfo).GetBytes();
        }

        /// <summary>
        /// IDictionary.GetEnumerator returns an IDictionaryEnumerator, which is why GetEntryKey and
        /// GetEntryValue can cast to that interface. Each of them reads the entry the enumerator is
        /// positioned on after AdvanceEnumerator has returned true.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object GetDictionaryEnumerator(System.Object dictionary)
        {
            return ((System.Collections.IDictionary)dictionary).GetEnumerator();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object GetEntryKey(System.Object enumerator)
        {
            return ((System.Collections.IDictionaryEnumerator)enumerator).Key;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object GetEntryValue(System.Object enumerator)
        {
            return ((System.Collections.IDictionaryEnumerator)enumerator).Value;
        }

        /// <summary>
        /// GetListCount, GetListItem and RemoveListItem operate on an ArrayList. The indexer and
        /// RemoveAt accept indexes 0 to Count - 1 and throw ArgumentOutOfRangeException for any
        /// other index. RemoveAt shifts the later items down: on [a, b, c], RemoveAt(0) leaves [b,
        /// c], so a forward loop that removes at i and then increments i skips b.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Int32 GetListCount(System.Object list)
        {
            return ((System.Collections.ArrayList)list).Count;
        }

        /// <summary>
        /// ByteBuffer.Value accepts only a byte array or null. EncodeBuffer further down encodes
        /// the buffer through its Encode method.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetBinaryValue(System.Object buffer, System.Object value)
        {
            ((Encoding2.ByteBuffer)buffer).Value = (System.Byte[])value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object GetRawData(System.Object keyData)
        {
            return ((ByteSegmentNamespace.AsnKeyData)keyData).RawData;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetContentType(System.Object attributes, System.Object name)
        {
            ((CryptoUtilityNamespace.CipherUtilities.AttributeSet)attributes).SetContentType((System.String)name);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object GetContentNode(System.Object attributes)
        {
            return ((CryptoUtilityNamespace.CipherUtilities.AttributeSet)attributes).GetNode();
        }

        /// <summary>
        /// HMAC.Create with no name returns the default HMAC implementation configured in
        /// CryptoConfig. Its key comes from GetMacKeyBytes and is set through SetHashKey.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object CreateHmac()
        {
            return System.Security.Cryptography.HMAC.Create();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object GetMacKeyBytes(System.Object state, System.Int32 length)
        {
            return ((PrivateKeyReader.DerivationState)state).DeriveMacKey(length);
        }

        /// <summary>
        /// An HMAC key must be set before hashing begins, because changing it after data has been
        /// written throws CryptographicException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetHashKey(System.Object hash, System.Object key)
        {
            ((System.Security.Cryptography.KeyedHashAlgorithm)hash).Key = (System.Byte[])key;
        }

        /// <summary>
        /// ComputeHash hashes count bytes starting at offset and resets the algorithm afterwards,
        /// so the same keyed instance can hash another buffer with the same key. The result length
        /// depends only on the hash function, for example 32 bytes for HMAC-SHA256.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object ComputeHashBytes(System.Object hash, System.Object data, System.Int32 offset, System.Int32 count)
        {
            return ((System.Security.Cryptography.HashAlgorithm)hash).ComputeHash((System.Byte[])data, offset, count);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object EncodeBuffer(System.Object buffer)
        {
            return ((Encoding2.ByteBuffer)buffer).Encode();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetContent(System.Object attributes, System.Object buffer)
        {
            ((CryptoUtilityNamespace.CipherUtilities.AttributeSet)attributes).SetContent((Encoding2.ByteBuffer)buffer);
        }

        /// <summary>
        /// GetBytes fills the whole array, so the array's length decides how many random bytes are
        /// produced: a 16-byte array gets 16, and an empty array is left as it is.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void FillRandomBytes(System.Object generator, System.Object data)
        {
            ((System.Security.Cryptography.RandomNumberGenerator)generator).GetBytes((System.Byte[])data);
        }

        /// <summary>
        /// Passes an int to Encoding2.ValueConverter.EncodeInteger and returns the encoding
        /// untyped.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object EncodeInteger(System.Int32 size)
        {
            return Encoding2.ValueConverter.EncodeInteger(size);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object GetListItem(System.Object list, System.Int32 index)
        {
            return ((System.Collections.ArrayList)list)[index];
        }

        /// <summary>
        /// For a Hashtable, a missing key yields null rather than an exception, while a null key
        /// throws ArgumentNullException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object GetDictionaryItem(System.Object dictionary, System.Object key)
        {
            return ((System.Collections.IDictionary)dictionary)[key];
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RemoveListItem(System.Object list, System.Int32 index)
        {
            ((System.Collections.ArrayList)list).RemoveAt(index);
        }

        /// <summary>
        /// KeySize is measured in bits, so a 2048-bit RSA key reports 2048, not 256.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Int32 GetKeySize(System.Object algorithm)
        {
            return ((System.Security.Cryptography.AsymmetricAlgorithm)algorithm).KeySize;
        }

        /// <summary>
        /// ToXmlString(true) includes the private parameters in the XML and fails when the key has
        /// no private part. ToXmlString(false) emits only the public parameters.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object ExportXmlKey(System.Object algorithm, System.Boolean includePrivateParameters)
        {
            return ((System.Security.Cryptography.AsymmetricAlgorithm)algorithm).ToXmlString(includePrivateParameters);
        }

        /// <summary>
        /// IDictionary.Add throws ArgumentException when the key is already present and
        /// ArgumentNullException for a null key.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddDictionaryEntry(System.Object dictionary, System.Object key, System.Object value)
        {
            ((System.Collections.IDictionary)dictionary).Add(key, value);
        }

        /// <summary>
        /// File.Create creates the file, or truncates an existing one to zero length, and opens it
        /// for reading and writing. The file stays open until CloseStream or DisposeObject is
        /// called on the stream.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object CreateFileStream(System.Object path)
        {
            return System.IO.File.Create((System.String)path);
        }

        /// <summary>
        /// Writes count bytes from data starting at offset. offset + count must not exceed the
        /// array's length.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteBytes(System.Object stream, System.Object data, System.Int32 offset, System.Int32 count)
        {
            ((System.IO.Stream)stream).Write((System.Byte[])data, offset, count);
        }

        /// <summary>
        /// Decodes the whole byte array with the supplied Encoding. With the built-in encodings'
        /// default fallbacks, invalid bytes are usually replaced rather than causing an exception.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object DecodeBytes(System.Object encoding, System.Object data)
        {
            return ((System.Text.Encoding)encoding).GetString((System.Byte[])data);
        }

        /// <summary>
        /// Sets the PrivateKeyReader's own IterationCount, which is separate from the counts held
        /// by DerivationState and EncryptedPrivateKeyInfo.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetIterations(System.Object reader, System.Int32 count)
        {
            ((PrivateKeyReader)reader).IterationCount = count;
        }

        /// <summary>
        /// File.OpenRead opens an existing file read-only with read sharing. A missing file throws
        /// FileNotFoundException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object OpenFileForRead(System.Object path)
        {
            return System.IO.File.OpenRead((System.String)path);
        }

        /// <summary>
        /// Length is a long and requires a seekable stream. Sizing a byte array from it needs a
        /// cast to int, which cannot hold lengths above int.MaxValue.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Int64 GetStreamLength(System.Object stream)
        {
            return ((System.IO.Stream)stream).Length;
        }

        /// <summary>
        /// Read can return fewer bytes than requested before the end of the stream, and it returns
        /// 0 only at the end. Filling a buffer of known size therefore takes a loop: a request for
        /// 100 bytes might return 64, then 36.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Int32 ReadBytes(System.Object stream, System.Object data, System.Int32 offset, System.Int32 count)
        {
            return ((System.IO.Stream)stream).Read((System.Byte[])data, offset, count);
        }

        /// <summary>
        /// Close releases the stream and its file handle in the same way as Dispose.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseStream(System.Object stream)
        {
            ((System.IO.Stream)stream).Close();
        }

        /// <summary>
        /// Forwards its argument unchanged to ReadAllBytes and returns that result.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Object ToObject(System.Object value)
        {
            return ReadAllBytes(value);
        }

        public partial class DerivationState
        {
            private static System.Object sharedState;
            private static System.Object sharedBuffer;
            private static System.Object cachedState;

            /// <summary>
            /// The password is held as object and cast back to string by GetPassword.
            /// </summary>
            private System.Object password;
            private System.Int32 iterationCount;
            private System.Object salt;
            private System.Object extraState;

            /// <summary>
            /// The constructor runs Initialize first and then InitializeInstance(this).
            /// InitializeInstance ignores its argument and does nothing.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public DerivationState()
            {
                Initialize();
                InitializeInstance(this);
            }
            
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [System.Runtime.CompilerServices.SpecialName]
            public System.String GetPassword()
            {
                return (System.String)this.password;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [System.Runtime.CompilerServices.SpecialName]
            public void SetPassword(System.String value)
            {
                this.password = (System.Object)value;
            }
            
            /// <summary>
            /// IterationCount stores and returns the value without any check, so a zero or negative
            /// count is kept exactly as given.
            /// </summary>
            public System.Int32 IterationCount
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    return this.iterationCount;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set
                {
                    this.iterationCount = value;
                }
            }

            /// <summary>
            /// Passes the stored salt through CloneArray and casts the result to byte[]. A salt
            /// field that is not a byte array fails at that cast.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [System.Runtime.CompilerServices.SpecialName]
            public System.Byte[] GetSalt()
            {
                return (System.Byte[])CloneArray(this.salt);
            }
            internal static void InitializeInstance(object a) { }
        }
    }
}
