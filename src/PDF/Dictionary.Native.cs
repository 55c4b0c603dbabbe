using System;

namespace PDF
{
	public partial class Dictionary
	{
		/// <summary>
		/// Wraps a native dictionary, holding a reference of its own to it.
		/// </summary>
		unsafe internal Dictionary(CPdfDictionary* dictionary)
		{
			m_pDictionary = Module1.NativeOf<CPdfDictionary>(Module1.StateOf<PdfSharp.Pdf.PdfDictionary>(dictionary));
		}

		unsafe private void OnDispose()
		{
			Module1.Release(m_pDictionary);
			m_pDictionary = null;
		}
	}
}
