namespace Tests.Grid
{
	/// <summary>
	/// The grid tests that show forms, move the focus or use the clipboard run alone, so they
	/// neither take the focus from nor overwrite the clipboard of tests running beside them.
	/// </summary>
	[Xunit.CollectionDefinition("Grid forms", DisableParallelization = true)]
	public class GridFormsCollection
	{
	}
}
