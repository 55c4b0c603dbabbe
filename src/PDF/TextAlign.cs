namespace PDF
{
	/// <summary>
	/// Horizontal text alignment, as the /Q entry numbers it.
	/// </summary>
	public enum TextAlign
	{
		Left = 0,
		Center = 1,
		Right = 2,
		Justify = 3
	}
}
