/*
 * Extends an XML node with builder steps: attaching another IXmlNode, mapping one string to
 * another through Transform, and reporting whether the node is terminal.
 */
using Xml.Model;


namespace Builders.Fluent
{
	internal interface IBuilderNode : Xml.Model.IXmlNode
	{
		void Attach(Xml.Model.IXmlNode node);
		string Transform(string text);
		bool IsTerminal();
	}
}
