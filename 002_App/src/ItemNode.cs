/// <summary>
/// Holds comparison data read through GetDiffRom; only this class can set it.
/// </summary>
public class ItemNode : Entities.Entity<SollaBex.Core.ProjectModData>
{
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
