using System;
using System.IO;
using Serialization.Bridge;
using SollaBex;
using SollaBex.HttpApi.Tasks;
using Xunit;

namespace Tests.HttpApi
{
    /// <summary>The embedded JSON serializer as its callers use it.</summary>
    public class SerializerTests
    {
        [Fact]
        public void ConfigurationKeepsTheLastLoginAndThemeAcrossInstances()
        {
            // A fresh directory per run keeps runs from sharing a config file. The finally block
            // removes it with everything inside.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "config.json");
            try
            {
                var first = new AppConfiguration(path);
                // Nothing has been written yet, so no login is stored.
                Assert.Null(first.Login.Login);
                first.Login.Login = "ann@example.org";
                first.Gui.SetTheme("dark");

                // No save call is made. The second instance must still read what the first one's
                // setters stored at the same path.
                var second = new AppConfiguration(path);

                Assert.Equal("ann@example.org", second.Login.Login);
                Assert.Equal("dark", second.Gui.GetTheme());
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(path), true);
            }
        }

        [Fact]
        public void ObjectSerializerReadsBackWhatItWroteAsBson()
        {
            var serializer = new ObjectSerializer(typeof(DocumentTaskDescriptionDto));
            var value = new DocumentTaskDescriptionDto(Guid.NewGuid(), 7, true);
            var stream = new MemoryStream();

            serializer.Serialize(stream, value);
            // Rewind, since Serialize leaves the position at the end of what it wrote.
            stream.Position = 0;
            var read = (DocumentTaskDescriptionDto)serializer.Deserialize(stream);

            Assert.Equal(value.Guid, read.Guid);
            Assert.Equal(7, read.ServiceId);
            Assert.True(read.IsAvailable);
        }
    }
}
