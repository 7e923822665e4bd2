using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Newtonsoft.Json;
using SollaBex.Core;

namespace ProjectInfos
{
    /// <summary>
    /// A project's information in the form the back end keeps it (ProjectDto.SerializedProjectInfo):
    /// JSON, gzip-compressed, in base64. A solution (SolutionDto) carries it as that text.
    /// </summary>
    [JsonConverter(typeof(TextConverter))]
    public class ProjectInfo2
    {
        readonly string text;

        /// <summary>
        /// Private, so instances come only from Serialize and the JSON converter.
        /// </summary>
        ProjectInfo2(string text)
        {
            this.text = text;
        }

        /// <summary>
        /// The steps are JSON, then UTF-8 bytes, then gzip, then base64.
        /// </summary>
        public static ProjectInfo2 Serialize(ProjectInfo info)
        {
            var json = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(info));
            var packed = new MemoryStream();
            // The gzip stream must be disposed before ToArray so its last block and trailer reach
            // packed; reading inside the using gives truncated data.
            using (var gzip = new GZipStream(packed, CompressionMode.Compress))
                gzip.Write(json, 0, json.Length);
            return new ProjectInfo2(Convert.ToBase64String(packed.ToArray()));
        }

        public T Deserialize<T>()
        {
            return ProjectInfoMapping.GzipText.DeserializeGzip<T>(text);
        }

        public override string ToString()
        {
            return text;
        }

        class TextConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(ProjectInfo2);

            /// <summary>
            /// Written as a bare JSON string, so the wrapper holds only the base64 text.
            /// </summary>
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => writer.WriteValue(value.ToString());

            /// <summary>
            /// A JSON null reads back as null, not as a wrapper with null text.
            /// </summary>
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) => reader.Value == null ? null : new ProjectInfo2((string)reader.Value);
        }
    }
}
