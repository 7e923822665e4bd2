/*
 * Searches the parsed DER entries in the shared `entries` collection for the first one whose kind
 * is right and whose attribute set agrees with a caller-supplied dictionary, then returns that
 * entry's payload in one of three forms. `ReadAlgorithm` turns a plain or password-encrypted key
 * container into an `AsymmetricAlgorithm`, `ReadKeyBytes` returns the raw content bytes, and
 * `ReadCertificate` unwraps a nested structure into `AsnKeyData`. All three run the same walk:
 * filter by entry name, require a three-child bag, match attributes (children 2), then read
 * content (child 1). Each returns null when no entry qualifies.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using ByteSegmentNamespace;
using CryptoUtilityNamespace.CipherUtilities;

namespace KeyImport
{
    public partial class PrivateKeyReader : ICloneable
    {
        /// <summary>
        /// The dictionary maps attribute OID strings to ArrayLists of expected byte[] values, in
        /// order. Only the first entry that passes every check is used, so later matching entries
        /// are never reached.
        /// </summary>
        public AsymmetricAlgorithm ReadAlgorithm(IDictionary a)
        {
            // The enumerator is driven by hand rather than with foreach, so the finally block
            // below does the disposal that foreach would do.
            IEnumerator enumerator = (IEnumerator)GetEnumeratorOf(entries);
            try
            {
                while (AdvanceEnumerator(enumerator))
                {
                    Attributes3.DerEntry entry = (Attributes3.DerEntry)GetCurrentItem(enumerator);
                    // Only entries carrying one of two names from the string table are examined;
                    // any other entry kind is skipped.
                    if (!StringEquals(GetEntryName(entry), Localization3.StringTable.GetFormatName(69516))
                        && !StringEquals(GetEntryName(entry), Localization3.StringTable.GetFormatName(69572)))
                    {
                        continue;
                    }
                    Encoding2.ByteBuffer bag = (Encoding2.ByteBuffer)GetEntryValue(entry);
                    // A bag that does not have exactly three children is skipped, because the code
                    // reads its content at index 1 and its attributes at index 2.
                    if (GetChildCount(bag) != 3)
                    {
                        continue;
                    }
                    Encoding2.ByteBuffer attributes = (Encoding2.ByteBuffer)GetChild(bag, 2);
                    // Counts bag attributes that fully agree with the dictionary; the entry is
                    // accepted only if this equals the number of attributes.
                    int matched = 0;
                    for (int g = 0; g < GetChildCount(attributes); g++)
                    {
                        Encoding2.ByteBuffer attribute = (Encoding2.ByteBuffer)GetChild(attributes, g);
                        Encoding2.ByteBuffer nameNode = (Encoding2.ByteBuffer)GetChild(attribute, 0);
                        string name = (string)DecodeOid(nameNode);
                        // An attribute whose OID is not a dictionary key is left unmatched, which
                        // later rejects the whole entry. Dictionary keys with no attribute in the
                        // bag are ignored, so extra keys never block a match.
                        ArrayList expected = (ArrayList)GetDictionaryItem(a, name);
                        if (expected == null)
                        {
                            continue;
                        }
                        Encoding2.ByteBuffer values = (Encoding2.ByteBuffer)GetChild(attribute, 1);
                        // Value lists of different lengths cannot match. This check also keeps the
                        // index p below within the bounds of the expected list.
                        if (GetListCount(expected) != GetChildCount(values))
                        {
                            continue;
                        }
                        // Values are compared by position: expected item p against value child p.
                        // The same bytes in a different order do not match.
                        int equal = 0;
                        for (int p = 0; p < GetChildCount(values); p++)
                        {
                            Encoding2.ByteBuffer value = (Encoding2.ByteBuffer)GetChild(values, p);
                            byte[] wanted = (byte[])GetListItem(expected, p);
                            if (BytesEqual(wanted, (byte[])GetBinaryValue(value)))
                            {
                                equal++;
                            }
                        }
                        if (equal == GetChildCount(values))
                        {
                            matched++;
                        }
                    }
                    // For example, with two attributes where only one OID is in the dictionary,
                    // matched is 1 and not 2, so the entry is skipped. A bag with zero attributes
                    // gives 0 == 0 and matches any dictionary.
                    if (matched != GetChildCount(attributes))
                    {
                        continue;
                    }

                    Encoding2.ByteBuffer content = (Encoding2.ByteBuffer)GetChild(bag, 1);
                    AsymmetricAlgorithm algorithm = null;
                    // An entry that passed the first name filter but matches neither name here
                    // leaves algorithm null. That null is still returned below, which ends the
                    // search.
                    if (StringEquals(GetEntryName(entry), Localization3.StringTable.GetFormatName(69628)))
                    {
                        Security2.Pkcs.DsaKeyContainer container = new Security2.Pkcs.DsaKeyContainer((byte[])GetBinaryValue(content));
                        byte[] key = (byte[])GetPrivateKey(container);
                        // The first byte of the key is its DER tag: 2 (INTEGER) goes to the DSA
                        // import, and 48 (0x30, SEQUENCE) goes to the RSA decoder. Any other tag
                        // leaves algorithm null.
                        byte tag = key[0];
                        if (tag == 2)
                        {
                            algorithm = (AsymmetricAlgorithm)ImportDsaParameters(key, default(DSAParameters));
                        }
                        else if (tag == 48)
                        {
                            algorithm = (AsymmetricAlgorithm)DecodeRsa(key);
                        }
                        // The key bytes are wiped only after the import or decode has read them;
                        // clearing them earlier would hand zeroes to the parser.
                        ClearArray(key, 0, key.Length);
                    }
                    else if (StringEquals(GetEntryName(entry), Localization3.StringTable.GetFormatName(69684)))
                    {
                        Security2.Pkcs.EncryptedPrivateKeyInfo info = new Security2.Pkcs.EncryptedPrivateKeyInfo((byte[])GetBinaryValue(content));
                        // The container is first decrypted with the algorithm name, iteration
                        // count and salt stored in the entry. The plaintext is then parsed exactly
                        // like the unencrypted branch.
                        byte[] decrypted = DecryptBytes((string)GetEncryptionAlgorithm(info), (byte[])GetEncryptedData(info), GetIterationCount(info), (byte[])GetSalt(info));
                        Security2.Pkcs.DsaKeyContainer container = new Security2.Pkcs.DsaKeyContainer(decrypted);
                        byte[] key = (byte[])GetPrivateKey(container);
                        byte tag = key[0];
                        if (tag == 2)
                        {
                            algorithm = (AsymmetricAlgorithm)ImportDsaParameters(key, default(DSAParameters));
                        }
                        else if (tag == 48)
                        {
                            algorithm = (AsymmetricAlgorithm)DecodeRsa(key);
                        }
                        ClearArray(key, 0, key.Length);
                        // Both the extracted key and the whole decrypted buffer are zeroed, since
                        // the decrypted buffer also holds the plaintext key.
                        ClearArray(decrypted, 0, decrypted.Length);
                    }
                    // Returns from inside the loop, so the finally block still disposes the
                    // enumerator.
                    return algorithm;
                }
            }
            finally
            {
                // The enumerator is disposed only when it implements IDisposable. This runs on
                // both the early return and the normal end of the loop.
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    DisposeObject(disposable);
                }
            }
            // Reached only when no entry passed the name, shape and attribute checks.
            return null;
        }

        /// <summary>
        /// Uses the same name, bag-shape and attribute matching as ReadAlgorithm, but with a
        /// different entry name and no decoding of the content.
        /// </summary>
        public byte[] ReadKeyBytes(IDictionary a)
        {
            IEnumerator enumerator = (IEnumerator)GetEnumeratorOf(entries);
            try
            {
                while (AdvanceEnumerator(enumerator))
                {
                    Attributes3.DerEntry entry = (Attributes3.DerEntry)GetCurrentItem(enumerator);
                    if (!StringEquals(GetEntryName(entry), Localization3.StringTable.GetFormatName(69740)))
                    {
                        continue;
                    }
                    Encoding2.ByteBuffer bag = (Encoding2.ByteBuffer)GetEntryValue(entry);
                    if (GetChildCount(bag) != 3)
                    {
                        continue;
                    }
                    Encoding2.ByteBuffer attributes = (Encoding2.ByteBuffer)GetChild(bag, 2);
                    int matched = 0;
                    for (int g = 0; g < GetChildCount(attributes); g++)
                    {
                        Encoding2.ByteBuffer attribute = (Encoding2.ByteBuffer)GetChild(attributes, g);
                        Encoding2.ByteBuffer nameNode = (Encoding2.ByteBuffer)GetChild(attribute, 0);
                        string name = (string)DecodeOid(nameNode);
                        ArrayList expected = (ArrayList)GetDictionaryItem(a, name);
                        if (expected == null)
                        {
                            continue;
                        }
                        Encoding2.ByteBuffer values = (Encoding2.ByteBuffer)GetChild(attribute, 1);
                        if (GetListCount(expected) != GetChildCount(values))
                        {
                            continue;
                        }
                        int equal = 0;
                        for (int p = 0; p < GetChildCount(values); p++)
                        {
                            Encoding2.ByteBuffer value = (Encoding2.ByteBuffer)GetChild(values, p);
                            byte[] wanted = (byte[])GetListItem(expected, p);
                            if (BytesEqual(wanted, (byte[])GetBinaryValue(value)))
                            {
                                equal++;
                            }
                        }
                        if (equal == GetChildCount(values))
                        {
                            matched++;
                        }
                    }
                    if (matched != GetChildCount(attributes))
                    {
                        continue;
                    }
                    Encoding2.ByteBuffer content = (Encoding2.ByteBuffer)GetChild(bag, 1);
                    // The content child's binary value is returned as is, without being parsed,
                    // decrypted or cleared.
                    return (byte[])GetBinaryValue(content);
                }
            }
            finally
            {
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    DisposeObject(disposable);
                }
            }
            return null;
        }

        /// <summary>
        /// Matches entries the same way as the other readers, then parses the content as a nested
        /// structure instead of a key.
        /// </summary>
        public AsnKeyData ReadCertificate(IDictionary a)
        {
            IEnumerator enumerator = (IEnumerator)GetEnumeratorOf(entries);
            try
            {
                while (AdvanceEnumerator(enumerator))
                {
                    Attributes3.DerEntry entry = (Attributes3.DerEntry)GetCurrentItem(enumerator);
                    if (!StringEquals(GetEntryName(entry), Localization3.StringTable.GetFormatName(69796)))
                    {
                        continue;
                    }
                    Encoding2.ByteBuffer bag = (Encoding2.ByteBuffer)GetEntryValue(entry);
                    if (GetChildCount(bag) != 3)
                    {
                        continue;
                    }
                    Encoding2.ByteBuffer attributes = (Encoding2.ByteBuffer)GetChild(bag, 2);
                    int matched = 0;
                    for (int g = 0; g < GetChildCount(attributes); g++)
                    {
                        Encoding2.ByteBuffer attribute = (Encoding2.ByteBuffer)GetChild(attributes, g);
                        Encoding2.ByteBuffer nameNode = (Encoding2.ByteBuffer)GetChild(attribute, 0);
                        string name = (string)DecodeOid(nameNode);
                        ArrayList expected = (ArrayList)GetDictionaryItem(a, name);
                        if (expected == null)
                        {
                            continue;
                        }
                        Encoding2.ByteBuffer values = (Encoding2.ByteBuffer)GetChild(attribute, 1);
                        if (GetListCount(expected) != GetChildCount(values))
                        {
                            continue;
                        }
                        int equal = 0;
                        for (int p = 0; p < GetChildCount(values); p++)
                        {
                            Encoding2.ByteBuffer value = (Encoding2.ByteBuffer)GetChild(values, p);
                            byte[] wanted = (byte[])GetListItem(expected, p);
                            if (BytesEqual(wanted, (byte[])GetBinaryValue(value)))
                            {
                                equal++;
                            }
                        }
                        if (equal == GetChildCount(values))
                        {
                            matched++;
                        }
                    }
                    if (matched != GetChildCount(attributes))
                    {
                        continue;
                    }
                    Encoding2.ByteBuffer content = (Encoding2.ByteBuffer)GetChild(bag, 1);
                    // The content bytes are parsed into an AttributeSet, and the bytes taken from
                    // it below are what `AsnKeyData` is built from.
                    AttributeSet certificate = new AttributeSet((byte[])GetBinaryValue(content));
                    // Only the binary value of the first child of the set's content is passed on;
                    // any further children are ignored.
                    return new AsnKeyData((byte[])GetBinaryValue(GetChild(GetContent(certificate), 0)));
                }
            }
            finally
            {
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    DisposeObject(disposable);
                }
            }
            // Null here means no entry of this name had attributes that all agreed with the
            // dictionary.
            return null;
        }
    }
}
