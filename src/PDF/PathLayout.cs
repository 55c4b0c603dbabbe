namespace PDF
{
	/// <summary>
	/// Specialization of <see cref="BlockLayoutElement"/> corresponding to a path.
	/// </summary>
	public partial class PathLayout : BlockLayoutElement
	{
		unsafe internal PathLayout(CPdfPathLayout* block) : base((CPdfLayoutBlock*)block)
		{
		}

		#region Internal Methods
		unsafe internal CPdfPathLayout* PdfPathLayout
		{
			get
			{
				// This cast assumes the wrapped native element really is a path layout.
				return (CPdfPathLayout*)PdfLayoutElement;
			}
		}
		#endregion
	}
}
