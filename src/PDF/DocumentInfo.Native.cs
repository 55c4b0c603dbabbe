namespace PDF
{
	public partial class DocumentInfo
	{
		unsafe internal DocumentInfo(Document document)
		{
			m_pDocument = document.PdfDocument();
		}

		// The native document belongs to the Document; only the reference is dropped.
		unsafe private void OnDispose()
		{
			m_pDocument = null;
		}
	}
}
