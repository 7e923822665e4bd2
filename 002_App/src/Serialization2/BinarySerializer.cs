/*
 * Wraps BinaryFormatter to write an object graph to a stream and read it back. The file methods
 * open a path and pass the stream to those two methods. Arguments are typed object and cast, so a
 * wrong type raises InvalidCastException.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Serialization2
{
    public static class BinarySerializer
    {
        public static object DeserializeObject(object stream)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            object result = formatter.Deserialize((Stream)stream);
            return result;
        }

        public static void SerializeObject(object stream, object graph)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize((Stream)stream, graph);
        }

        public static object LoadFromFile(object path)
        {
            object result = null;
            // FileMode.Open throws FileNotFoundException when the path does not exist.
            using (System.IO.FileStream stream = new System.IO.FileStream((string)(path), System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                result = DeserializeObject(stream);
                stream.Close();
            }
            return result;
        }

        public static void SaveToFile(object path, object graph)
        {
            // FileMode.Create truncates an existing file, so a failed serialization can leave it
            // partly written.
            using (System.IO.FileStream stream = new System.IO.FileStream((string)(path), System.IO.FileMode.Create, System.IO.FileAccess.Write))
            {
                SerializeObject(stream, graph);
                stream.Close();
            }
        }
    }
}
