/*
 * Internal XML node that exposes a Name, a System, and category and subcategory strings.
 */
namespace Identity
{
    using Xml.Model;

    internal interface IIdentity : IXmlNode
    {
        string Name { get; }

        string System { get; }

        string GetCategory();

        string GetSubcategory();
    }
}
