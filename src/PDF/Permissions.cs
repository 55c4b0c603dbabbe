namespace PDF
{
	/// <summary>
	/// Document permissions, the bits of the encryption dictionary's /P entry. Sign and EditForms sit in bits
	/// that /P reserves (and sets); a document with an XFA form never grants them.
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
		Sign = 0x08000000,
		EditForms = 0x20000000,
		ReadOnly = Print | Copy | Extract | PrintHighQuality
	}
}
