namespace App.Parsing
{
	/// <summary>Where a parsed node stood in its source text (implemented by NodeTree2.Node2).</summary>
	public interface ILineInfo
	{
	}
}
