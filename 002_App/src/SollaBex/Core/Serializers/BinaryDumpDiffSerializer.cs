/*
 * Writes and reads a dump difference in a binary layout: a 16-byte GUID for the original dump, an
 * Int32 chunk count, then for each chunk an Int32 key, an Int32 size and the chunk's shorts as raw
 * bytes. Deserialize rebuilds the chunks in a dictionary and wraps them in a new DumpDiffData.
 */
using System;
using System.IO;
using Serialization;

namespace SollaBex.Core.Serializers
{
	public sealed class BinaryDumpDiffSerializer : DumpSerializer
	{
	    public void Serialize(System.IO.Stream s, object data) {
			// Any other object writes nothing to the stream.
			if (!(data is DumpDiffData))
				return;
			
			var writer = new BinaryWriter(s);
			
			var diffData = (data as DumpDiffData);
			diffData.ExportDiff();
			
			byte[] guid = diffData.OriginalDump.ToByteArray();
			var dif = diffData.ExportDiff();
			
			var length = dif.Count;
			writer.Write(guid);
			writer.Write(length);
			
			foreach (var chunk in dif) {
				writer.Write(chunk.Key);
				// Each short takes two bytes, so a chunk of 3 shorts needs a 6-byte buffer;
				// BlockCopy copies them in machine byte order.
				byte[] diff = new byte[chunk.Value.Difference.Length * 2];
				Buffer.BlockCopy(chunk.Value.Difference, 0, diff, 0, diff.Length);
				
				writer.Write(chunk.Value.Size);
				writer.Write(diff);
			}
		}
		
	    public object Deserialize(System.IO.Stream data) {
	    	byte[] guid = new byte[16];
	    	byte[] size;
	    	byte[] sizeParameter;
	    	
			var diff = new System.Collections.Generic.Dictionary<int, DifferenceChunk>();
	    	int diffSize, key;
	    	DifferenceChunk chunk;
	    	
	    	data.Read(guid, 0, 16);
	    	size = new byte[4];
	    	data.Read(size, 0, 4);
	    	diffSize = BitConverter.ToInt32(size, 0);
	    	// Each chunk needs at least 8 bytes for key and size, so on a seekable stream with 10
	    	// bytes left a count of 2 asks for 16 and is rejected; the long cast keeps the product
	    	// from overflowing.
	    	if (diffSize < 0 || (data.CanSeek && (long)diffSize * 8 > data.Length - data.Position))
	    		throw new InvalidDataException("Invalid difference chunk count.");
	    	
	    	for (int i = 0; i < diffSize; i++) {
	    		chunk = new DifferenceChunk();
	    		data.Read(size, 0, 4);
	    		key = BitConverter.ToInt32(size, 0);
	    		data.Read(size, 0, 4);
	    		chunk.Size = BitConverter.ToInt32(size, 0);
	    		// The chunk's shorts need Size * 2 bytes; a negative size, or one larger than what
	    		// a seekable stream still holds, stops the read.
	    		if (chunk.Size < 0 || (long)chunk.Size * 2 > (data.CanSeek ? data.Length - data.Position : int.MaxValue))
	    			throw new InvalidDataException("Invalid difference chunk size.");
	    		chunk.Difference = new short[chunk.Size];
	    		if (chunk.Size > 0) {
	    			sizeParameter = new byte[chunk.Size * 2];
	    			data.Read(sizeParameter, 0, chunk.Size * 2);
	    			var l = new System.Collections.Generic.List<short>();
	    			// Rebuilds each short from two bytes in machine byte order, matching how
	    			// Serialize copied them.
	    			for (int j = 0; j < sizeParameter.Length; j += 2) {
	    				l.Add(BitConverter.ToInt16(sizeParameter, j));
	    			}
	    			chunk.Difference = l.ToArray();
	    		}
	    		diff.Add(key, chunk);
	    	}
	    	var ret = new DumpDiffData(diff);
	    	ret.OriginalDump = new Guid(guid);
	    	return ret;
		}
	}
}
