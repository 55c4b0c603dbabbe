namespace PDF
{
	/// <summary>
	/// Specialization of <see cref="BlockLayoutElement"/> corresponding to an image.
	/// </summary>
	public partial class ImageLayout : BlockLayoutElement
	{
		unsafe internal ImageLayout(CPdfImageLayout* block) : base((CPdfLayoutBlock*)block)
		{
		}

		#region Internal Methods
		unsafe internal CPdfImageLayout* PdfImageLayout
		{
			get
			{
				// This cast assumes the wrapped native element really is an image layout.
				return (CPdfImageLayout*)PdfLayoutElement;
			}
		}
		#endregion
	}
}
