using System;
using System.Collections.Generic;

namespace PDF
{
	public partial class Page
	{
		/// <summary>
		/// The annotations of this page, each wrapped in the subclass of its type.
		/// </summary>
		unsafe public IReadOnlyList<Annotation> Annotations
		{
			get
			{
				List<Annotation> annotations = new List<Annotation>();
				ulong count = Module1.CPdfPage_GetAnnotationCount(m_pPage);
				for (ulong i = 0; i < count; i++)
					annotations.Add(Annotation.Create(Module1.CPdfPage_GetAnnotation(m_pPage, i)));
				GC.KeepAlive(this);
				return annotations.AsReadOnly();
			}
		}

		/// <summary>
		/// Repositions the rectangle identifying the location of <paramref name="annotation"/> on this page.
		/// </summary>
		unsafe public void SetAnnotationRect(Annotation annotation, double left, double bottom, double right, double top)
		{
			Error.ThrowIfError(Module1.CPdfPage_SetAnnotationRect(m_pPage, annotation.PdfAnnotation(), left, bottom, right, top));
			GC.KeepAlive(this);
		}
	}
}
