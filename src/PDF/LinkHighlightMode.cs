namespace PDF
{
	/// <summary>
	/// Highlighting mode of a link annotation (/H).
	/// </summary>
	public enum LinkHighlightMode
	{
		None = 0,
		Invert = 1,
		Outline = 2,
		Push = 3
	}
}
