using System;
using System.Runtime.InteropServices;

namespace PDF
{
	public partial class LayoutElement
	{
		/// <summary>
		/// Wraps a native layout element, releasing it once on <c>Dispose</c>.
		/// </summary>
		unsafe internal LayoutElement(CPdfLayoutElement* element)
		{
			m_pLayoutElement = element;
		}

		unsafe private void OnDispose()
		{
			if (m_pLayoutElement != null)
			{
				NativeMethods._ReleaseLayoutElement(m_pLayoutElement);
				m_pLayoutElement = null;
			}
		}
	}

	public partial class PageLayout
	{
		/// <summary>
		/// Inserts an image XObject of the document into the <see cref="PageLayout"/>, on top of the other
		/// elements; <see cref="SaveChanges"/> writes it into the page.
		/// </summary>
		/// <param name="pt">The position of the image's lower left corner on the page.</param>
		/// <param name="id">The <see cref="ObjectId"/> of the image XObject.</param>
		/// <param name="scale">The size of a pixel in points; 0 draws a pixel a point.</param>
		/// <returns>Returns a managed object wrapping the inserted image.</returns>
		unsafe public ImageLayout InsertImage(Point pt, ObjectId id, double scale)
		{
			CPdfImageLayout* image;
			Error.ThrowIfError(NativeMethods._InsertImage(PdfPageLayout, pt.x, pt.y, id.mObject, id.mGeneration, scale, &image));
			GC.KeepAlive(this);
			return new ImageLayout(image);
		}
	}

	public partial class VariableTextBlock
	{
		/// <summary>
		/// Applies the specified <see cref="RichTextStyle"/> to the logical substring of this
		/// <see cref="VariableTextBlock"/> starting at logical <paramref name="offset"/> and
		/// whose number of logical <i>Code Units</i> equals <paramref name="length"/>.
		/// </summary>
		/// <param name="offset">The offset.</param>
		/// <param name="length">The length.</param>
		/// <param name="style">The style.</param>
		/// <param name="keepParagraphStyle">If set, the paragraph styles of the text stay.</param>
		unsafe public void Format(int offset, int length, RichTextStyle style, [MarshalAs(UnmanagedType.U1)] bool keepParagraphStyle)
		{
			Error.ThrowIfError(NativeMethods._FormatText((CPdfVariableTextBlock*)PdfLayoutElement, (ulong)offset, (ulong)length, style.PdfStyle(), keepParagraphStyle));
			GC.KeepAlive(this);
		}
	}
}
