/*
 * Declares a builder over XML nodes. Each With and Append method returns an IXmlNode, while the
 * two Create overloads and Context return IBuilderNode instead. WithRange and WithFilter pass
 * every part, bounds and values included, as strings.
 */
namespace Compat.Fluent
{
	internal interface IFluentBuilder : Xml.Model.IXmlNode
	{
		Xml.Model.IXmlNode WithName(string name);
		Xml.Model.IXmlNode WithTitle(string title);
		Xml.Model.IXmlNode WithDescription(string description);
		Xml.Model.IXmlNode WithTag(string tag);
		Xml.Model.IXmlNode WithKey(string key);
		Xml.Model.IXmlNode WithRange(string name, string minimum, string maximum);
		Xml.Model.IXmlNode WithFilter(string name, string field, string operation, string value);
		Xml.Model.IXmlNode WithPair(string key, string value);
		Builders.Fluent.IBuilderNode Create(string name);
		Builders.Fluent.IBuilderNode Create(string name, string value);
		Xml.Model.IXmlNode Append(string name, string value);
		/// <summary>
		/// Same name and value as the two-argument overload, plus a type string.
		/// </summary>
		Xml.Model.IXmlNode Append(string name, string value, string type);
		Builders.Fluent.IBuilderNode Context();
	}
}
