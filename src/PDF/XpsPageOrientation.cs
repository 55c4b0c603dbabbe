namespace PDF
{
	/// <summary>
	/// Orientation of the XPS page.
	/// </summary>
	public enum XpsPageOrientation
	{
		Auto = 0,
		Portrait = 1,
		Landscape = 2
	}
}
