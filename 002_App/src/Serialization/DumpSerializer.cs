/*
 * Writes an object graph to a Stream and reads one back.
 */
namespace Serialization
{
    using System.IO;

    public interface DumpSerializer
    {
        void Serialize(Stream stream, object graph);

        object Deserialize(Stream stream);
    }
}
