using System;

namespace PDF
{
	public partial class Page
	{
		/// <summary>
		/// Gets page <paramref name="pageIndex"/> of <paramref name="document"/>; an index outside the document is
		/// an <see cref="Error"/>.
		/// </summary>
		/// <param name="document">The document</param>
		/// <param name="pageIndex">Index of the page, from 0</param>
		unsafe public Page(Document document, int pageIndex)
		{
			mDocument = document;
			// The native observer is a GCHandle slot holding a weak reference to this page, through
			// which the native page raises the page's events.
			VolumeKey* observer = Module1.AllocPageRef((VolumeKey*)Module1.@new(8));
			Module1.WritePageWeakRef(observer, new WeakReference<Page>(this));
			m_pObserver = (IPdfPageObserver*)observer;
			CPdfPage* page;
			int err = NativeMethods._PdfPage(document.PdfDocument(), pageIndex, m_pObserver, &page);
			GC.KeepAlive(document);
			if (err != 0)
			{
				OnDispose();
				Error.ThrowIfError(err);
			}
			m_pPage = page;
		}

		unsafe private void OnDispose()
		{
			if (m_pPage != null)
			{
				NativeMethods._ReleasePage(m_pPage, m_pObserver);
				m_pPage = null;
			}
			if (m_pObserver != null)
			{
				Module1.FreePageRef((VolumeKey*)m_pObserver);
				Module1.delete(m_pObserver, 8UL);
				m_pObserver = null;
			}
		}
	}
}
