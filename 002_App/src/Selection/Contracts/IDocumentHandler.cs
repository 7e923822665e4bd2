/*
 * Visitor callback that receives a Documents.EntityCollection.
 */
namespace Selection.Contracts
{
	public interface IDocumentHandler
	{
		void Visit(Documents.EntityCollection entities);
	}
}
