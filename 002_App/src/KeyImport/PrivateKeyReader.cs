/*
 * Turns a list of parsed safe bags into private keys, secret byte arrays and certificates, and
 * holds the password bytes, iteration count and random source used to handle them. Each of the
 * three outputs is cached in its own collection and rebuilt from _safeBags only when its changed
 * flag is set. Rebuilding walks every bag, matches its type identifier, and decrypts shrouded key
 * bags with DecryptBytes before decoding the key. The salt length is static and therefore shared
 * across readers.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;

namespace KeyImport
{
    public partial class PrivateKeyReader : ICloneable
    {
        /// <summary>
        /// Object identifiers for the PKCS#12 password-based encryption schemes, bag types and
        /// certificate/CRL types.
        /// </summary>
        public const string PbeWithSha1And128BitRc4Oid = "1.2.840.113549.1.12.1.1";
        public const string PbeWithSha1And40BitRc4Oid = "1.2.840.113549.1.12.1.2";
        public const string PbeWithSha1And3KeyTripleDesOid = "1.2.840.113549.1.12.1.3";
        public const string PbeWithSha1And2KeyTripleDesOid = "1.2.840.113549.1.12.1.4";
        public const string PbeWithSha1And128BitRc2Oid = "1.2.840.113549.1.12.1.5";
        public const string PbeWithSha1And40BitRc2Oid = "1.2.840.113549.1.12.1.6";
        public const string KeyBagOid = "1.2.840.113549.1.12.10.1.1";
        public const string ShroudedKeyBagOid = "1.2.840.113549.1.12.10.1.2";
        public const string CertBagOid = "1.2.840.113549.1.12.10.1.3";
        public const string CrlBagOid = "1.2.840.113549.1.12.10.1.4";
        public const string SecretBagOid = "1.2.840.113549.1.12.10.1.5";
        public const string SafeContentsBagOid = "1.2.840.113549.1.12.10.1.6";
        public const string X509CertificateOid = "1.2.840.113549.1.9.22.1";
        public const string SdsiCertificateOid = "1.2.840.113549.1.9.22.2";
        public const string X509CrlOid = "1.2.840.113549.1.9.23.1";

        private const int DefaultIterations = 2000;

        public const int HashLength = 32;

        private byte[] _password;
        private ArrayList _keys;
        private ArrayList _secrets;
        private App.Sequences.ItemCollection _certificates;
        private bool _keysChanged;
        private bool _secretsChanged;
        private bool _certificatesChanged;
        private int _iterationCount;
        private ArrayList _safeBags;
        private RandomNumberGenerator _rng;

        /// <summary>
        /// This is static, so the length is shared by every reader. DeriveKey keeps at most this
        /// many password characters (GetMaxPasswordLength); it is int.MaxValue, no limit, until
        /// SetSaltLength succeeds.
        /// </summary>
        private static int _saltLength;

        /// <summary>
        /// All three changed flags start false with empty lists, so each getter returns its cached,
        /// empty result as is until a flag is set.
        /// </summary>
        public PrivateKeyReader()
        {
            _iterationCount = DefaultIterations;
            _keys = new ArrayList();
            _secrets = new ArrayList();
            _certificates = new App.Sequences.ItemCollection();
            _keysChanged = false;
            _secretsChanged = false;
            _certificatesChanged = false;
            _safeBags = new ArrayList();
        }

        /// <summary>
        /// Stores the password as big-endian UTF-16 with a trailing two-byte null, or null for no
        /// password.
        /// </summary>
        public void DeriveKey(string password)
        {
            if (password == null)
            {
                // no password
                _password = null;
                return;
            }

            if (password.Length <= 0)
            {
                // an empty password is a single double-byte null character
                _password = new byte[2];
                return;
            }

            var length = password.Length;
            var terminator = 0;
            // A password at or above the maximum length is cut to that length and gets no
            // terminator.
            if (length >= GetMaxPasswordLength())
            {
                length = GetMaxPasswordLength();
            }
            else if (password[length - 1] != 0)
            {
                // add room for a null character at the end of the password
                terminator = 1;
            }

            // For "abc": length 3, terminator 1, so (3+1)<<1 = 8 bytes, and GetBytes fills the
            // first 6. The last two stay zero as the null character.
            _password = new byte[(length + terminator) << 1];
            Encoding.BigEndianUnicode.GetBytes(password, 0, length, _password, 0);
        }

        public int IterationCount
        {
            get { return _iterationCount; }
            set { _iterationCount = value; }
        }

        /// <summary>
        /// Rebuilds the key list only when _keysChanged is set, otherwise returns the cached keys;
        /// the result is a read-only wrapper over the live list.
        /// </summary>
        public ArrayList DecryptSafeBags()
        {
            if (_keysChanged)
            {
                _keys.Clear();
                // The flag is reset only after this loop finishes, so if any bag throws, the flag
                // stays set and the next call rebuilds again.
                foreach (Attributes3.DerEntry safeBag in _safeBags)
                {
                    if (GetBagOid(safeBag) == Localization3.StringTable.GetFormatName(63816))
                    {
                        var bag = (Encoding2.ByteBuffer) GetBagValue(safeBag);
                        var bagValue = (Encoding2.ByteBuffer) GetElement(bag, 1);
                        var keyInfo = new Security2.Pkcs.DsaKeyContainer((byte[]) GetBinaryValue(bagValue));
                        var privateKey = (byte[]) GetPrivateKey(keyInfo);
                        // The first byte is the DER tag of the private key. 0x02 (INTEGER) is
                        // taken as a DSA key and 0x30 (SEQUENCE) as an RSA key; any other tag adds
                        // nothing, but the bytes are still cleared below.
                        switch (privateKey[0])
                        {
                            case 0x02:
                                _keys.Add(ImportDsaParameters(privateKey, new DSAParameters()));
                                break;
                            case 0x30:
                                _keys.Add(DecodeRsa(privateKey));
                                break;
                        }
                        Array.Clear(privateKey, 0, privateKey.Length);
                    }
                    else if (GetBagOid(safeBag) == Localization3.StringTable.GetFormatName(63872))
                    {
                        var bag = (Encoding2.ByteBuffer) GetBagValue(safeBag);
                        var bagValue = (Encoding2.ByteBuffer) GetElement(bag, 1);
                        var encryptedInfo = new Security2.Pkcs.EncryptedPrivateKeyInfo((byte[]) GetBinaryValue(bagValue));
                        // Takes the algorithm, ciphertext, iteration count and salt from the
                        // encrypted info and decrypts with the stored password.
                        var decrypted = DecryptBytes((string) GetEncryptionAlgorithm(encryptedInfo), (byte[]) GetEncryptedData(encryptedInfo), GetIterationCount(encryptedInfo), (byte[]) GetSalt(encryptedInfo));
                        var keyInfo = new Security2.Pkcs.DsaKeyContainer(decrypted);
                        var privateKey = (byte[]) GetPrivateKey(keyInfo);
                        switch (privateKey[0])
                        {
                            case 0x02:
                                _keys.Add(ImportDsaParameters(privateKey, new DSAParameters()));
                                break;
                            case 0x30:
                                _keys.Add(DecodeRsa(privateKey));
                                break;
                        }
                        // wipe the key material once it has been imported
                        Array.Clear(privateKey, 0, privateKey.Length);
                        Array.Clear(decrypted, 0, decrypted.Length);
                    }
                }
                _keysChanged = false;
            }
            return ArrayList.ReadOnly(_keys);
        }

        /// <summary>
        /// Works like DecryptSafeBags but needs no decryption: each matching bag's binary value is
        /// added to the list as is.
        /// </summary>
        public ArrayList GetSecrets()
        {
            if (_secretsChanged)
            {
                _secrets.Clear();
                foreach (Attributes3.DerEntry safeBag in _safeBags)
                {
                    if (GetBagOid(safeBag) == Localization3.StringTable.GetFormatName(63928))
                    {
                        var bag = (Encoding2.ByteBuffer) GetBagValue(safeBag);
                        var bagValue = (Encoding2.ByteBuffer) GetElement(bag, 1);
                        var secret = (byte[]) GetBinaryValue(bagValue);
                        _secrets.Add(secret);
                    }
                }
                _secretsChanged = false;
            }
            return ArrayList.ReadOnly(_secrets);
        }

        /// <summary>
        /// Rebuilds the certificate collection when _certificatesChanged is set. Unlike the other
        /// getters, it returns the collection itself rather than a read-only wrapper.
        /// </summary>
        public App.Sequences.ItemCollection ParseCertificateChain()
        {
            if (_certificatesChanged)
            {
                ClearCollection(_certificates);
                foreach (Attributes3.DerEntry safeBag in _safeBags)
                {
                    if (GetBagOid(safeBag) == Localization3.StringTable.GetFormatName(63984))
                    {
                        var bag = (Encoding2.ByteBuffer) GetBagValue(safeBag);
                        var bagValue = (Encoding2.ByteBuffer) GetElement(bag, 1);
                        var content = new CryptoUtilityNamespace.CipherUtilities.AttributeSet((byte[]) GetBinaryValue(bagValue));
                        // The certificate bytes are the binary value of element 0 of the parsed
                        // content, wrapped as key data before being added.
                        AddKeyData(_certificates, new ByteSegmentNamespace.AsnKeyData((byte[]) GetBinaryValue(GetElement(GetContent(content), 0))));
                    }
                }
                _certificatesChanged = false;
            }
            return _certificates;
        }

        /// <summary>
        /// Created on the first call and reused for the life of this reader.
        /// </summary>
        internal RandomNumberGenerator GetRandomSource()
        {
            if (_rng == null)
                _rng = RandomNumberGenerator.Create();
            return _rng;
        }

        public static int GetSaltLength()
        {
            return _saltLength;
        }

        /// <summary>
        /// Any length below HashLength (32) throws ArgumentOutOfRangeException and leaves the
        /// stored value unchanged; for example, 16 throws and 32 is accepted.
        /// </summary>
        public static void SetSaltLength(int length)
        {
            if (length < HashLength)
            {
                var message = TextHelpers.TextFormatHelper.FormatString(Localization3.StringTable.GetFormatName(64040), new object[] { HashLength });
                throw new ArgumentOutOfRangeException(message);
            }
            _saltLength = length;
        }
    }
}
