namespace PDF
{
	/// <summary>
	/// Font flags of a font descriptor (/Flags).
	/// </summary>
	[System.Flags]
	public enum FontDescriptorFlags
	{
		None = 0,
		FixedPitch = 0x1,
		Serif = 0x2,
		Symbolic = 0x4,
		Script = 0x8,
		Nonsymbolic = 0x20,
		Italic = 0x40,
		AllCap = 0x10000,
		SmallCap = 0x20000,
		ForceBold = 0x40000
	}
}
