/*
 * Writes a DumpData as its raw bytes and reads a whole stream back into a new DumpData.
 */
using System.IO;
using Serialization;
using System.Linq;
using SollaBex.Core;

namespace SollaBex.Core.Serializers
{
	public sealed class BinaryDumpElementSerializer : DumpSerializer
	{
	    public void Serialize(System.IO.Stream s, object data)
	    {
			// can be DumpData
			if (data is DumpData)
				s.Write((data as DumpData).ToArray(), 0, (data as DumpData).Size);
	    }
		
	    public object Deserialize(System.IO.Stream data)
	    {
			// The buffer is sized from the stream's full length, so the stream must report a
			// length.
			byte[] array = new byte[data.Length];
			data.Read(array, 0, array.Length);
			return new DumpData(array);
	    }
	}
}
