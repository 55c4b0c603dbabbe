namespace PDF
{
	/// <summary>
	/// Represents the set of visual content described by the content stream of a form.
	/// </summary>
	public partial class FormContentLayout : LayoutRoot
	{
		#region Private Members/Attributes

		// The Document that owns the layout content.
		Document mDocument;
		#endregion

		#region Internal Methods
		/// <summary>
		/// Gets a pointer to the CPdfFormContentLayout instance that this wrapper wraps.
		/// </summary>
		/// <value>
		/// A pointer to the native form content layout.
		/// </value>
		unsafe internal CPdfFormContentLayout* PdfFormContentLayout
		{
			get
			{
				// This cast assumes the wrapped native element really is a form content layout.
				return (CPdfFormContentLayout*)PdfLayoutElement;
			}
		}
		#endregion
	}
}
