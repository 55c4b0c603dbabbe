namespace PDF
{
	/// <summary>
	/// How a page is scaled to the XPS page.
	/// </summary>
	public enum XpsPageScalingMode
	{
		Custom = 0,
		FitToPage = 1
	}
}
