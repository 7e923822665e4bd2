/*
 * Writes objects to a stream and reads them back as one fixed Type, using BSON readers and
 * writers. The constructor builds one ConfigurationSerializer, applies DefaultOptions to it, adds
 * an IdConverter to its converters and keeps it for Serialize and Deserialize to reuse. Each use
 * of that serializer or of a writer goes through a small internal static helper that takes object
 * parameters and casts them to the concrete types.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.CompilerServices;
using JsonSerialization;
using Newtonsoft.Json;

namespace Serialization.Bridge
{
    public class ObjectSerializer : DumpSerializer
    {
        private readonly Type type;
        /// <summary>
        /// Typed as object; every helper casts it back to ConfigurationSerializer.
        /// </summary>
        private readonly object serializer;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ObjectSerializer(Type type)
        {
            // Only Deserialize uses this; Serialize writes whatever value it is given.
            this.type = type;
            ConfigurationSerializer configurationSerializer = new ConfigurationSerializer();
            ConfigureModel(configurationSerializer, new DefaultOptions());
            ((Collection<JsonConverter>) GetItems(configurationSerializer)).Add((JsonConverter) new IdConverter());
            serializer = configurationSerializer;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Serialize(Stream stream, object value)
        {
            BsonWriter writer = new BsonWriter(stream);
            WriteObject(serializer, writer, value);
            // Runs only after WriteObject returns, so the writer is flushed once, after the whole
            // value.
            FlushOutput(writer);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Deserialize(Stream stream)
        {
            // The target type always comes from the constructor; callers supply only the stream.
            return ReadObject(serializer, new BsonReader(stream), type);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ConfigureModel(object target, object options)
        {
            ((ConfigurationSerializer) target).SetTypeDescriptor((TypeDescriptor2) options);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetItems(object target)
        {
            return ((ConfigurationSerializer) target).GetConverters();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteObject(object target, object writer, object value)
        {
            ((ConfigurationSerializer) target).Serialize((OutputWriter) writer, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void FlushOutput(object writer)
        {
            ((OutputWriter) writer).Flush();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadObject(object target, object reader, Type type)
        {
            return ((ConfigurationSerializer) target).Deserialize((InputReader) reader, type);
        }
    }
}
