namespace PDF
{
	/// <summary>
	/// Pixel format of an XPS image resource.
	/// </summary>
	public enum XpsPixelFormat
	{
		RGB = 0,
		RGBA = 1
	}
}
