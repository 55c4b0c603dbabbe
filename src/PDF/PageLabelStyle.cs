namespace PDF
{
	/// <summary>
	/// Numbering style of a page label range (/S of the /PageLabels entry).
	/// </summary>
	public enum PageLabelStyle
	{
		NoLabels = 0,
		Decimal = 1,
		UppercaseRoman = 2,
		LowercaseRoman = 3,
		UppercaseLetters = 4,
		LowercaseLetters = 5
	}
}
