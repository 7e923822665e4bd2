// The embedded JSON serializer's classes, under the names and member names their callers use
// (Client, AppConfiguration, ObjectSerializer), handing on to the Newtonsoft.Json 13.0.4 and
// Newtonsoft.Json.Bson 1.0.2 packages.
namespace JsonSerialization
{
    using System;
    using System.IO;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Bson;
    using Newtonsoft.Json.Serialization;

    /// <summary>The serializer (Json.NET's JsonSerializer).</summary>
    public class ConfigurationSerializer : JsonSerializer
    {
        public JsonConverterCollection GetConverters() => Converters;

        public void SetTypeDescriptor(TypeDescriptor2 descriptor) => ContractResolver = descriptor;

        /// <summary>Populate: fills an existing object from JSON text.</summary>
        public void PopulateFrom(TextReader reader, object target) => Populate(reader, target);

        /// <summary>Serialize to JSON text.</summary>
        public void SerializeTo(TextWriter writer, object value) => Serialize(writer, value);

        public void Serialize(OutputWriter writer, object value) => base.Serialize((JsonWriter)writer, value);

        public T Deserialize<T>(InputReader reader) => base.Deserialize<T>((JsonReader)reader);

        public object Deserialize(InputReader reader, Type type) => base.Deserialize((JsonReader)reader, type);
    }

    /// <summary>A writer the serializer writes to (Json.NET's JsonWriter).</summary>
    public interface OutputWriter
    {
        void Flush();
    }

    /// <summary>A reader the serializer reads from (Json.NET's JsonReader).</summary>
    public interface InputReader
    {
    }

    public class TextJsonWriter : JsonTextWriter, OutputWriter
    {
        public TextJsonWriter(TextWriter writer) : base(writer) { }
    }

    public class StringJsonReader : JsonTextReader, InputReader
    {
        public StringJsonReader(TextReader reader) : base(reader) { }
    }

    public class BsonWriter : BsonDataWriter, OutputWriter
    {
        public BsonWriter(Stream stream) : base(stream) { }
    }

    public class BsonReader : BsonDataReader, InputReader
    {
        public BsonReader(Stream stream) : base(stream) { }
    }

    /// <summary>The contract resolver (Json.NET's IContractResolver).</summary>
    public interface TypeDescriptor2 : IContractResolver
    {
    }

    /// <summary>The default contract resolver (Json.NET's DefaultContractResolver).</summary>
    public class DefaultOptions : DefaultContractResolver, TypeDescriptor2
    {
    }
}
