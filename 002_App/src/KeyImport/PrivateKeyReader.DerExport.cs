/*
 * Serializes the reader's entries into one DER byte array: a SEQUENCE holding an INTEGER version
 * 3, a content node that wraps the encoded bags, and an optional MAC block. It first compares the
 * raw key data from one entry type with the item collection and passes the differences, in both
 * directions, to ProcessOrphanItem and then ProcessNewItem. It then makes three passes over
 * entries and groups the bag values by type, adding one content node per non-empty group. Finally,
 * when key is set, it appends an HMAC-SHA1 over the encoded bag content, with a fresh random salt.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using ByteSegmentNamespace;
using CryptoUtilityNamespace.CipherUtilities;

namespace KeyImport {
	public partial class PrivateKeyReader : ICloneable {

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] ToDerBytes() {
			// The top-level bag SEQUENCE (tag 48 is 0x30) gets at most three children, in this
			// order: the 68146 group, the key group and the 68408 group.
			var authSafe = new Encoding2.ByteBuffer((byte)48);
			var entryKeys = new ArrayList();
			var entryEnumerator = (IEnumerator)CreateEnumerator(entries);
			try {
				while (AdvanceEnumerator(entryEnumerator)) {
					var entry = (Attributes3.DerEntry)GetCurrent(entryEnumerator);
					// Only entries of the 68034 type supply keys. For each one, element 1 of its
					// value holds bytes that are parsed as an AttributeSet, and the first content
					// element of that set gives the key data.
					if (!StringsEqual(GetEntryType(entry), Localization3.StringTable.GetFormatName(68034))) {
						continue;
					}
					var bag = (Encoding2.ByteBuffer)GetEntryValue(entry);
					var bagValue = (Encoding2.ByteBuffer)GetElementAt(bag, 1);
					var bagSet = new AttributeSet((byte[])GetBinaryValue(bagValue));
					ListAdd(entryKeys, new AsnKeyData((byte[])GetBinaryValue(GetElementAt(GetContent(bagSet), 0))));
				}
			} finally {
				var disposable = entryEnumerator as IDisposable;
				if (disposable != null) DisposeObject(disposable);
			}

			// Example: if the collection holds raw data {A, B} and entryKeys holds {B, C}, then
			// newItems becomes {A} and orphanItems becomes {C}.
			var newItems = new ArrayList();
			var orphanItems = new ArrayList();
			var items = (App.Sequences.ItemCollection.Enumerator2)GetCollectionEnumerator(GetItemCollection());
			try {
				while (AdvanceCollectionEnumerator(items)) {
					var item = (AsnKeyData)GetCurrentKeyData(items);
					var found = false;
					var keyEnumerator = (IEnumerator)CreateEnumerator(entryKeys);
					try {
						while (AdvanceEnumerator(keyEnumerator)) {
							var entryKey = (AsnKeyData)GetCurrent(keyEnumerator);
							// Items are matched by raw bytes. The inner loop keeps going after a
							// match, but found only ever moves from false to true, so an item is
							// added to newItems at most once.
							if (BytesEqual((byte[])GetRawData(item), (byte[])GetRawData(entryKey))) {
								found = true;
							}
						}
					} finally {
						var disposable = keyEnumerator as IDisposable;
						if (disposable != null) DisposeObject(disposable);
					}
					if (!found) ListAdd(newItems, item);
				}
			} finally {
				var disposable = (object)items as IDisposable;
				if (disposable != null) DisposeObject(disposable);
			}

			var entryKeyEnumerator = (IEnumerator)CreateEnumerator(entryKeys);
			try {
				while (AdvanceEnumerator(entryKeyEnumerator)) {
					var entryKey = (AsnKeyData)GetCurrent(entryKeyEnumerator);
					var found = false;
					var collectionItems = (App.Sequences.ItemCollection.Enumerator2)GetCollectionEnumerator(GetItemCollection());
					try {
						while (AdvanceCollectionEnumerator(collectionItems)) {
							var item = (AsnKeyData)GetCurrentKeyData(collectionItems);
							if (BytesEqual((byte[])GetRawData(entryKey), (byte[])GetRawData(item))) {
								found = true;
							}
						}
					} finally {
						var disposable = (object)collectionItems as IDisposable;
						if (disposable != null) DisposeObject(disposable);
					}
					if (!found) ListAdd(orphanItems, entryKey);
				}
			} finally {
				var disposable = entryKeyEnumerator as IDisposable;
				if (disposable != null) DisposeObject(disposable);
			}

			// Both difference lists are complete before either is processed. Orphans are handled
			// before new items, and both are handled before the bag passes below read entries.
			var orphanEnumerator = (IEnumerator)CreateEnumerator(orphanItems);
			try {
				while (AdvanceEnumerator(orphanEnumerator)) {
					var orphan = (AsnKeyData)GetCurrent(orphanEnumerator);
					ProcessOrphanItem(orphan);
				}
			} finally {
				var disposable = orphanEnumerator as IDisposable;
				if (disposable != null) DisposeObject(disposable);
			}

			var newItemEnumerator = (IEnumerator)CreateEnumerator(newItems);
			try {
				while (AdvanceEnumerator(newItemEnumerator)) {
					var newItem = (AsnKeyData)GetCurrent(newItemEnumerator);
					ProcessNewItem(newItem);
				}
			} finally {
				var disposable = newItemEnumerator as IDisposable;
				if (disposable != null) DisposeObject(disposable);
			}

			// Each pass re-enumerates entries and keeps one type. If no entry of that type exists,
			// the pass adds nothing to authSafe.
			if (GetListCount(entries) > 0) {
				var certBags = new Encoding2.ByteBuffer((byte)48);
				var certEnumerator = (IEnumerator)CreateEnumerator(entries);
				try {
					while (AdvanceEnumerator(certEnumerator)) {
						var entry = (Attributes3.DerEntry)GetCurrent(certEnumerator);
						if (StringsEqual(GetEntryType(entry), Localization3.StringTable.GetFormatName(68090))) {
							AddChild(certBags, GetEntryValue(entry));
						}
					}
				} finally {
					var disposable = certEnumerator as IDisposable;
					if (disposable != null) DisposeObject(disposable);
				}
				if (GetChildCount(certBags) > 0) {
					var certContent = CreateContentInfo(certBags, Localization3.StringTable.GetFormatName(68146));
					AddChild(authSafe, GetContentNode(certContent));
				}
			}

			if (GetListCount(entries) > 0) {
				var keyBags = new Encoding2.ByteBuffer((byte)48);
				var keyBagEnumerator = (IEnumerator)CreateEnumerator(entries);
				try {
					while (AdvanceEnumerator(keyBagEnumerator)) {
						var entry = (Attributes3.DerEntry)GetCurrent(keyBagEnumerator);
						if (StringsEqual(GetEntryType(entry), Localization3.StringTable.GetFormatName(68196)) || StringsEqual(GetEntryType(entry), Localization3.StringTable.GetFormatName(68252))) {
							AddChild(keyBags, GetEntryValue(entry));
						}
					}
				} finally {
					var disposable = keyBagEnumerator as IDisposable;
					if (disposable != null) DisposeObject(disposable);
				}
				if (GetChildCount(keyBags) > 0) {
					// The key group is wrapped by hand rather than through CreateContentInfo. Its
					// encoded SEQUENCE goes into an OCTET STRING (tag 4) inside a context-specific
					// [0] node (tag 160), and that becomes the content of an AttributeSet.
					var keyWrapper = new Encoding2.ByteBuffer((byte)160);
					AddChild(keyWrapper, new Encoding2.ByteBuffer((byte)4, (byte[])EncodeBuffer(keyBags)));
					var keyContent = new AttributeSet(Localization3.StringTable.GetFormatName(68308));
					SetContent(keyContent, keyWrapper);
					AddChild(authSafe, GetContentNode(keyContent));
				}
			}

			if (GetListCount(entries) > 0) {
				var otherBags = new Encoding2.ByteBuffer((byte)48);
				var otherEnumerator = (IEnumerator)CreateEnumerator(entries);
				try {
					while (AdvanceEnumerator(otherEnumerator)) {
						var entry = (Attributes3.DerEntry)GetCurrent(otherEnumerator);
						if (StringsEqual(GetEntryType(entry), Localization3.StringTable.GetFormatName(68352))) {
							AddChild(otherBags, GetEntryValue(entry));
						}
					}
				} finally {
					var disposable = otherEnumerator as IDisposable;
					if (disposable != null) DisposeObject(disposable);
				}
				if (GetChildCount(otherBags) > 0) {
					var otherContent = CreateContentInfo(otherBags, Localization3.StringTable.GetFormatName(68408));
					AddChild(authSafe, GetContentNode(otherContent));
				}
			}

			// An empty authSafe is still encoded and wrapped, so the output always has a content
			// node.
			var authSafeData = new Encoding2.ByteBuffer((byte)4, (byte[])EncodeBuffer(authSafe));
			var contentWrapper = new Encoding2.ByteBuffer((byte)160);
			AddChild(contentWrapper, authSafeData);
			var contentInfo = new AttributeSet(Localization3.StringTable.GetFormatName(68458));
			SetContent(contentInfo, contentWrapper);

			var macData = new Encoding2.ByteBuffer((byte)48);
			// When key is null, macData stays empty and the size check before the final assembly
			// leaves it out.
			if (key != null) {
				// A new 20-byte salt on every call means two exports of the same data differ in
				// their MAC bytes.
				var salt = new byte[20];
				FillRandomBytes(GetRandomGenerator(), salt);
				// The MAC input is the binary value of content element 0, which holds the encoded
				// authSafe octets wrapped above.
				var digest = ComputeHmacSha1Block(salt, (byte[])key, keyOffset, (byte[])GetBinaryValue(GetElementAt(GetContent(contentInfo), 0)));
				var algorithm = new Encoding2.ByteBuffer((byte)48);
				AddChild(algorithm, EncodeOid(Localization3.StringTable.GetFormatName(68502)));
				// Tag 5 is an empty NULL used as the algorithm parameters.
				AddChild(algorithm, new Encoding2.ByteBuffer((byte)5));
				var digestInfo = new Encoding2.ByteBuffer((byte)48);
				AddChild(digestInfo, algorithm);
				AddChild(digestInfo, new Encoding2.ByteBuffer((byte)4, digest));
				AddChild(macData, digestInfo);
				AddChild(macData, new Encoding2.ByteBuffer((byte)4, salt));
				// keyOffset is passed to the HMAC and also written as the last INTEGER, so it
				// appears in the output next to the salt.
				AddChild(macData, EncodeInteger(keyOffset));
			}

			var version = new Encoding2.ByteBuffer((byte)2, new byte[] { 3 });
			var result = new Encoding2.ByteBuffer((byte)48);
			AddChild(result, version);
			AddChild(result, GetContentNode(contentInfo));
			if (GetChildCount(macData) > 0) {
				AddChild(result, macData);
			}
			// The final order is version, then content, then the optional MAC block.
			return (byte[])EncodeBuffer(result);
		}
	}
}
