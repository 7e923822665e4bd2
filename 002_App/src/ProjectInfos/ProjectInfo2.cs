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
    /// JSON, gzip-compressed, in base64.
    /// </summary>
    public class ProjectInfo2
    {
        readonly string text;

        ProjectInfo2(string text)
        {
            this.text = text;
        }

        public static ProjectInfo2 Serialize(ProjectInfo info)
        {
            var json = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(info));
            var packed = new MemoryStream();
            using (var gzip = new GZipStream(packed, CompressionMode.Compress))
                gzip.Write(json, 0, json.Length);
            return new ProjectInfo2(Convert.ToBase64String(packed.ToArray()));
        }

        public override string ToString()
        {
            return text;
        }
    }
}
