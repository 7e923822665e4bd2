// The converters Client and ObjectSerializer add to the embedded JSON serializer; they hand on to
// the Newtonsoft.Json 13.0.4 package.
namespace JsonSerialization
{
    using System;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using Newtonsoft.Json.Serialization;

    /// <summary>
    /// Guid ids as their "D" text, in JSON and BSON alike; reads text or a 16-byte binary.
    /// </summary>
    public class IdConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(Guid) || objectType == typeof(Guid?);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
                writer.WriteNull();
            else
                writer.WriteValue(((Guid)value).ToString("D"));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            switch (reader.Value)
            {
                case null:
                    return objectType == typeof(Guid) ? (object)Guid.Empty : null;
                case Guid guid:
                    return guid;
                case byte[] bytes:
                    return new Guid(bytes);
                default:
                    return Guid.Parse(reader.Value.ToString());
            }
        }
    }

    /// <summary>Enums as their names; reads names or numbers.</summary>
    public class EnumConverter : StringEnumConverter
    {
    }

    /// <summary>
    /// Enums as camel-case names; reads names in any case or numbers. Client adds it after
    /// EnumConverter, which takes the enums first.
    /// </summary>
    public class CamelCaseConverter : StringEnumConverter
    {
        public CamelCaseConverter() : base(new CamelCaseNamingStrategy())
        {
        }
    }
}
