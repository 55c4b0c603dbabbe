namespace PDF
{
	/// <summary>
	/// Document permissions, the bits of the encryption dictionary's /P entry.
	/// </summary>
	[System.Flags]
	public enum Permissions : long
	{
		None = 0,
		Print = 0x4,
		Modify = 0x8,
		Copy = 0x10,
		Annotate = 0x20,
		FillForms = 0x100,
		Extract = 0x200,
		Assemble = 0x400,
		PrintHighQuality = 0x800,
		ReadOnly = Print | Copy | Extract | PrintHighQuality
	}
}
