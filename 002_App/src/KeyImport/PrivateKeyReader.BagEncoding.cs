/*
 * Builds byte-buffer trees for two kinds of bag and computes an HMAC-SHA1 over data with a key
 * derived from salt, password and iteration count. Both bag encoders build an outer tag-48 node
 * holding an OID and a payload. They then walk an optional attribute dictionary, turning each
 * recognised key with a non-empty list into a tag-48 attribute node (an OID plus a tag-49 set of
 * values) added to one shared tag-49 set. That set is attached only if it ends up with children,
 * so a null dictionary, unrecognised keys or empty lists all give a bag with just its OID and
 * payload.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using Encoding2;

namespace KeyImport {
    public partial class PrivateKeyReader : ICloneable {
        /// <summary>
        /// Puts the given content bytes under tag 128 as the bag's second child, after the OID from
        /// string table entry 67492.
        /// </summary>
        private ByteBuffer EncodeDictionary(byte[] content, IDictionary attributes)
        {
            ByteBuffer bag = new ByteBuffer((byte)48);
            AddChild(bag, EncodeOid(Localization3.StringTable.GetFormatName(67492)));
            ByteBuffer value = new ByteBuffer((byte)128, content);
            AddChild(bag, value);
            // With no dictionary the bag ends after its two children, and no empty attribute set
            // is added.
            if (attributes == null)
            {
                return bag;
            }

            // Holds every attribute built from the dictionary. It is added to the bag only after
            // the loop, and only if it has children.
            ByteBuffer attributeSet = new ByteBuffer((byte)49);
            IDictionaryEnumerator entries = (IDictionaryEnumerator)GetDictionaryEnumerator(attributes);
            while (AdvanceEnumerator(entries))
            {
                // Keys are cast to string, so a non-string key throws here. Null keys are skipped.
                string key = (string)GetEntryKey(entries);
                if ((object)key == null)
                {
                    continue;
                }

                // Entry 67548 selects a list of byte arrays, each stored as a tag-30 value under
                // the OID from entry 67640.
                if (EqualStrings(key, Localization3.StringTable.GetFormatName(67548)))
                {
                    ArrayList names = (ArrayList)GetEntryValue(entries);
                    // A recognised key with an empty list adds nothing, so no attribute with an
                    // empty value set is written.
                    if (GetListCount(names) <= 0)
                    {
                        continue;
                    }

                    ByteBuffer attribute = new ByteBuffer((byte)48);
                    AddChild(attribute, EncodeOid(Localization3.StringTable.GetFormatName(67640)));
                    ByteBuffer values = new ByteBuffer((byte)49);
                    IEnumerator nameEnumerator = (IEnumerator)GetListEnumerator(names);
                    try
                    {
                        while (AdvanceEnumerator(nameEnumerator))
                        {
                            byte[] name = (byte[])GetCurrent(nameEnumerator);
                            ByteBuffer item = new ByteBuffer((byte)30);
                            SetBinaryValue(item, name);
                            AddChild(values, item);
                        }
                    }
                    finally
                    {
                        IDisposable disposable;
                        // The enumerator is disposed even if a cast inside the loop throws, for
                        // example when a list item is not a byte array.
                        if ((disposable = (object)nameEnumerator as IDisposable) != null) DisposeObject(disposable);
                    }
                    AddChild(attribute, values);
                    AddChild(attributeSet, attribute);
                }
                else if (EqualStrings(key, Localization3.StringTable.GetFormatName(67594)))
                {
                    // Entry 67594 works like the branch above, but stores each byte array as a
                    // tag-4 value under the OID from entry 67686.
                    ArrayList ids = (ArrayList)GetEntryValue(entries);
                    if (GetListCount(ids) <= 0)
                    {
                        continue;
                    }

                    ByteBuffer attribute = new ByteBuffer((byte)48);
                    AddChild(attribute, EncodeOid(Localization3.StringTable.GetFormatName(67686)));
                    ByteBuffer values = new ByteBuffer((byte)49);
                    IEnumerator idEnumerator = (IEnumerator)GetListEnumerator(ids);
                    try
                    {
                        while (AdvanceEnumerator(idEnumerator))
                        {
                            byte[] id = (byte[])GetCurrent(idEnumerator);
                            ByteBuffer item = new ByteBuffer((byte)4);
                            SetBinaryValue(item, id);
                            AddChild(values, item);
                        }
                    }
                    finally
                    {
                        IDisposable disposable;
                        if ((disposable = (object)idEnumerator as IDisposable) != null) DisposeObject(disposable);
                    }
                    AddChild(attribute, values);
                    AddChild(attributeSet, attribute);
                }
            }

            // If no recognised key carried a non-empty list, the bag stays at two children.
            if (GetChildCount(attributeSet) > 0)
            {
                AddChild(bag, attributeSet);
            }
            return bag;
        }

        /// <summary>
        /// Does the same job as EncodeDictionary, but the payload is the key data's raw bytes
        /// wrapped through an AttributeSet rather than bytes passed in.
        /// </summary>
        private ByteBuffer EncodeNamedAttributes(ByteSegmentNamespace.AsnKeyData keyData, IDictionary attributes)
        {
            // The raw bytes of the key data become a tag-4 node, which is the only content added
            // to the AttributeSet.
            ByteBuffer keyValue = new ByteBuffer((byte)4, (byte[])GetRawData(keyData));
            CryptoUtilityNamespace.CipherUtilities.AttributeSet certificate = new CryptoUtilityNamespace.CipherUtilities.AttributeSet();
            SetContentType(certificate, Localization3.StringTable.GetFormatName(67732));
            AddChild(GetContent(certificate), keyValue);
            // A tag-160 node wraps the AttributeSet's content node and becomes the bag's second
            // child, after the OID from entry 67782.
            ByteBuffer wrapped = new ByteBuffer((byte)160);
            AddChild(wrapped, GetContentNode(certificate));
            ByteBuffer bag = new ByteBuffer((byte)48);
            AddChild(bag, EncodeOid(Localization3.StringTable.GetFormatName(67782)));
            AddChild(bag, wrapped);
            // As in EncodeDictionary, a null dictionary returns the bag without an attribute set.
            if (attributes == null)
            {
                return bag;
            }

            ByteBuffer attributeSet = new ByteBuffer((byte)49);
            IDictionaryEnumerator entries = (IDictionaryEnumerator)GetDictionaryEnumerator(attributes);
            while (AdvanceEnumerator(entries))
            {
                string key = (string)GetEntryKey(entries);
                if ((object)key == null)
                {
                    continue;
                }

                // Entries 67838 and 67884 select the same two list handlings as in
                // EncodeDictionary (tag-30 and tag-4 values). The OIDs come from entries 67930 and
                // 67976.
                if (EqualStrings(key, Localization3.StringTable.GetFormatName(67838)))
                {
                    ArrayList names = (ArrayList)GetEntryValue(entries);
                    if (GetListCount(names) <= 0)
                    {
                        continue;
                    }

                    ByteBuffer attribute = new ByteBuffer((byte)48);
                    AddChild(attribute, EncodeOid(Localization3.StringTable.GetFormatName(67930)));
                    ByteBuffer values = new ByteBuffer((byte)49);
                    IEnumerator nameEnumerator = (IEnumerator)GetListEnumerator(names);
                    try
                    {
                        while (AdvanceEnumerator(nameEnumerator))
                        {
                            byte[] name = (byte[])GetCurrent(nameEnumerator);
                            ByteBuffer item = new ByteBuffer((byte)30);
                            SetBinaryValue(item, name);
                            AddChild(values, item);
                        }
                    }
                    finally
                    {
                        IDisposable disposable;
                        if ((disposable = (object)nameEnumerator as IDisposable) != null) DisposeObject(disposable);
                    }
                    AddChild(attribute, values);
                    AddChild(attributeSet, attribute);
                }
                else if (EqualStrings(key, Localization3.StringTable.GetFormatName(67884)))
                {
                    // An empty list is skipped here too, and list items must be byte arrays or the
                    // cast throws.
                    ArrayList ids = (ArrayList)GetEntryValue(entries);
                    if (GetListCount(ids) <= 0)
                    {
                        continue;
                    }

                    ByteBuffer attribute = new ByteBuffer((byte)48);
                    AddChild(attribute, EncodeOid(Localization3.StringTable.GetFormatName(67976)));
                    ByteBuffer values = new ByteBuffer((byte)49);
                    IEnumerator idEnumerator = (IEnumerator)GetListEnumerator(ids);
                    try
                    {
                        while (AdvanceEnumerator(idEnumerator))
                        {
                            byte[] id = (byte[])GetCurrent(idEnumerator);
                            ByteBuffer item = new ByteBuffer((byte)4);
                            SetBinaryValue(item, id);
                            AddChild(values, item);
                        }
                    }
                    finally
                    {
                        IDisposable disposable;
                        if ((disposable = (object)idEnumerator as IDisposable) != null) DisposeObject(disposable);
                    }
                    AddChild(attribute, values);
                    AddChild(attributeSet, attribute);
                }
            }

            // The attribute set is appended only when at least one attribute was built, so it is
            // always the bag's third and last child when present.
            if (GetChildCount(attributeSet) > 0)
            {
                AddChild(bag, attributeSet);
            }
            return bag;
        }

        /// <summary>
        /// Derives a MAC key from the salt, password bytes and iteration count in a fresh
        /// DerivationState, then returns the HMAC-SHA1 of all of the data. A null data array throws
        /// at data.Length.
        /// </summary>
        private byte[] ComputeHmacSha1Block(byte[] salt, byte[] password, int iterations, byte[] data)
        {
            DerivationState state = new DerivationState();
            SetPassword(state, Localization3.StringTable.GetFormatName(68022));
            SetSaltBytes(state, salt);
            SetPasswordBytes(state, password);
            SetIterationCount(state, iterations);
            HMACSHA1 hmac = (HMACSHA1)CreateHmac();
            // Asks for 20 key bytes, the same length as a SHA-1 output.
            SetHashKey(hmac, GetMacKeyBytes(state, 20));
            // Hashes the whole array from offset 0 to data.Length and returns the 20-byte MAC.
            return (byte[])ComputeHashBytes(hmac, data, 0, data.Length);
        }
    }
}
