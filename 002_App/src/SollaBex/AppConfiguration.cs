/*
 * Keeps application settings in a JSON file at a given path, split into a login section and a GUI
 * section. The constructor creates both sections and then fills them from the file if it exists.
 * After that, each change made through a section setter calls back into the owning object, which
 * rewrites the whole file.
 */
using System.IO;

namespace SollaBex
{
    class AppConfiguration
    {
        private readonly object _path;
        /// <summary>
        /// Set only at the end of the constructor. Until then Save does nothing, so values applied
        /// while loading cause no writes.
        /// </summary>
        private readonly bool _initialized;

        private AppConfiguration.LoginConfiguration _login;

        private AppConfiguration.GuiConfiguration _gui;

        public AppConfiguration.LoginConfiguration Login
        {
            get
            {
                return this._login;
            }
            private set
            {
                this._login = value;
            }
        }

        public AppConfiguration.GuiConfiguration Gui
        {
            get
            {
                return this._gui;
            }
            private set
            {
                this._gui = value;
            }
        }

        public AppConfiguration(string path)
        {
            this._path = (object)path;
            this.Login = new LoginConfiguration(this);
            this.Gui = new GuiConfiguration(this);
            // A missing file is not an error. Both sections keep null values, and no file is
            // written until the first change.
            if (File.Exists(path))
            {
                JsonSerialization.ConfigurationSerializer serializer = new JsonSerialization.ConfigurationSerializer();
                // Runs before _initialized is set, so any setter this triggers reaches Save while
                // the guard still returns early.
                serializer.PopulateFrom(new StringReader(File.ReadAllText(path)), (object)this);
            }
            this._initialized = true;
        }

        /// <summary>
        /// Serializes the whole configuration, not just the changed section. It then makes sure the
        /// target directory exists and overwrites the file.
        /// </summary>
        private void Save()
        {
            if (!this._initialized)
                return;
            StringWriter textWriter1 = new StringWriter();
            new JsonSerialization.ConfigurationSerializer().SerializeTo(textWriter1, this);
            Directory.CreateDirectory(Path.GetDirectoryName((string)this._path));
            File.WriteAllText(((string)this._path), textWriter1.ToString());
        }

        /// <summary>
        /// Holds the owning configuration so that a change in any section can save the whole file.
        /// </summary>
        public class ConfigurationSection
        {
            private readonly object _configuration;

            public ConfigurationSection(AppConfiguration configuration)
            {
                this._configuration = (object)configuration;
            }

            /// <summary>
            /// A nested type can call the private Save, so sections persist without a public save
            /// method.
            /// </summary>
            protected void NotifyChanged()
            {
                ((AppConfiguration)this._configuration).Save();
            }
        }

        public class GuiConfiguration : ConfigurationSection
        {
            // Written to the file under the name of the property that GetTheme/SetTheme stand for.
            [Newtonsoft.Json.JsonProperty("Theme")]
            private object _theme;

            public string GetTheme()
            {
                return (string)this._theme;
            }

            /// <summary>
            /// Each call rewrites the file, even when the theme is unchanged.
            /// </summary>
            public void SetTheme(string theme)
            {
                this._theme = (object)theme;
                this.NotifyChanged();
            }

            public GuiConfiguration(AppConfiguration configuration)
              : base(configuration)
            {
            }
        }

        public class LoginConfiguration : ConfigurationSection
        {
            private object _login;

            public string Login
            {
                get
                {
                    return (string)this._login;
                }
                set
                {
                    this._login = (object)value;
                    this.NotifyChanged();
                }
            }

            public LoginConfiguration(AppConfiguration configuration)
              : base(configuration)
            {
            }
        }
    }
}
