/*
 * Internal XML node for plugin metadata: a read-only Version, plus get and set methods for the
 * title and the description.
 */
namespace PluginMetadata
{
    using Xml.Model;

    internal interface IPluginMetadata : IXmlNode
    {
        string Version { get; }

        string GetTitle();

        void SetTitle(string title);

        string GetDescription();

        void SetDescription(string description);
    }
}
