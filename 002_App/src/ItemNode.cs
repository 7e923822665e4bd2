/// <summary>
/// Holds comparison data read through GetDiffRom; only this class can set it.
/// </summary>
public class ItemNode : Entities.Entity<SollaBex.Core.ProjectModData>
{
	/// <summary>
	/// The modified dump is the collection's DiffRom whose id the modification names.
	/// </summary>
	public ItemNode(SollaBex.Core.ProjectModData data, Documents.EntityCollection collection) : base(data, collection)
	{
		SetDiffRom(collection.GetEntity<DumpDiffBytes.DiffRom>(data.Dump));
	}

	public DumpDiffBytes.DiffRom GetDiffRom()
	{
		return this.diffRom;
	}

	private void SetDiffRom(DumpDiffBytes.DiffRom value)
	{
		this.diffRom = value;
	}

	private DumpDiffBytes.DiffRom diffRom;
}
