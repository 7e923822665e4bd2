namespace App.Persistence2
{
	/// <summary>A store of one kind of project item (the contract Collections.Nodes.ITypedNodeList builds on).</summary>
	public interface IDataStore<T>
	{
	}
}
