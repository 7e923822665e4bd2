using App.Binding3;
using CommandLine;
using StringJoining;
using Xunit;

namespace Tests.Options
{
    public class CommandLineSettingsTests
    {
        /// <summary>
        /// Two settings with their defaults: Port 80 and Verbose false.
        /// </summary>
        private sealed class StartSettings : SettingsStorage2.PersistentSettings
        {
            public StartSettings()
            {
                AddSetting(new ParameterBinding(typeof(int), "Port", 80));
                AddSetting(new ParameterBinding(typeof(bool), "Verbose", false));
            }

            public object Get(string name) => this[name];

            public void Read(ArgumentDictionary arguments, bool throwOnUnknown) => ReadArguments(arguments, "", false, throwOnUnknown);
        }

        /// <summary>
        /// The options as ArgumentDictionary's parser leaves them for "-port 8080 -verbose true"
        /// (its patterns are hidden strings, so the test fills the table the parse fills).
        /// </summary>
        private static ArgumentDictionary Arguments(params string[] keysAndValues)
        {
            // Built from no arguments, then filled through the indexer as key, value pairs; an odd
            // count throws on the last key.
            var arguments = new ArgumentDictionary(new string[0]);
            for (int i = 0; i < keysAndValues.Length; i += 2)
                arguments[keysAndValues[i]] = keysAndValues[i + 1];
            return arguments;
        }

        [Fact]
        public void KeyValueArgumentsReachTheSettingsAsTypedValues()
        {
            var settings = new StartSettings();
            Assert.False(settings.IsDirty);

            // The keys are lower case where the settings are named Port and Verbose, so this test
            // relies on the match ignoring case.
            settings.Read(Arguments("port", "8080", "verbose", "true"), true);

            // The strings arrive converted to each setting's type: "8080" becomes the int 8080 and
            // "true" the bool true.
            Assert.Equal(8080, settings.Get("Port"));
            Assert.Equal(true, settings.Get("Verbose"));
            Assert.True(settings.IsDirty);
        }

        [Fact]
        public void AnUnknownOptionIsRefusedWhenAsked()
        {
            var settings = new StartSettings();

            // With throwOnUnknown false an unknown key is skipped and Port keeps its default 80;
            // the same input throws when it is true.
            settings.Read(Arguments("colour", "red"), false);
            Assert.Equal(80, settings.Get("Port"));
            Assert.Throws<StringTripleJoiner>(() => settings.Read(Arguments("colour", "red"), true));
        }
    }
}
