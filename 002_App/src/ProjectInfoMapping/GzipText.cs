namespace ProjectInfoMapping
{
    using System.IO;
    using System.IO.Compression;
    using Newtonsoft.Json;

    /// <summary>
    /// Reads the form in which the back end keeps a project's information
    /// (ProjectDto.SerializedProjectInfo, written by ProjectInfo2.Serialize): JSON, gzip-compressed,
    /// in base64.
    /// </summary>
    public static class GzipText
    {
        public static T DeserializeGzip<T>(this string text)
        {
            using (var gzip = new GZipStream(new MemoryStream(System.Convert.FromBase64String(text)), CompressionMode.Decompress))
            using (var reader = new StreamReader(gzip))
                return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
        }
    }
}
