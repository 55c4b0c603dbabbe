using System;
using System.Runtime.InteropServices;

namespace PDF
{
	public partial class Page
	{
		/// <summary>
		/// Loads and caches the layout for this page.
		/// </summary>
		/// <param name="createForeground">If set, the layout draws the element being edited as the page's foreground
		/// contents</param>
		/// <returns>The <see cref="PageLayout"/> of this page.</returns>
		unsafe public PageLayout GetLayout([MarshalAs(UnmanagedType.U1)] bool createForeground)
		{
			CPdfPageLayout* layout;
			Error.ThrowIfError(NativeMethods._PdfPageLayout(m_pPage, createForeground, &layout));
			GC.KeepAlive(this);
			return new PageLayout(layout);
		}

		/// <summary>
		/// Loads and caches the <see cref="PageRichText"/> that represents the text content of this page.
		/// </summary>
		/// <param name="includeForeground">If not set, the text of the layout's element being edited is left out</param>
		/// <returns>The text rich text representation of the content of this page.</returns>
		unsafe public PageRichText GetText([MarshalAs(UnmanagedType.U1)] bool includeForeground)
		{
			CPdfPageRichText* text;
			Error.ThrowIfError(NativeMethods._PdfPageText(m_pPage, includeForeground, &text));
			GC.KeepAlive(this);
			return new PageRichText(text);
		}
	}
}
