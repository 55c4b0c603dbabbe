namespace PDF
{
	/// <summary>
	/// Receives the resources of encoded XPS pages.
	/// </summary>
	public interface IXpsResources
	{
		System.Uri AddImage(ObjectId imageId, Bitmap bitmap, int horizontalDpi, int verticalDpi, XpsPixelFormat pixelFormat);
	}
}
