namespace PDF
{
	/// <summary>
	/// Font style of a rich text style.
	/// </summary>
	public enum FontStyle
	{
		Normal = 0,
		Italic = 1
	}
}
