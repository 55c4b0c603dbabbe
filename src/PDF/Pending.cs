// Own members that the first commit calls and that no issue has made work yet, grouped by the issue that
// makes them work.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

// Pages, page labels, rotation, saving, undo state; Dictionary and Array

// Passwords, permissions, signatures

// JavaScript, posted events, interactive state

// Outline, actions, action sequences

// Annotations, file specifications, focus
namespace PDF
{
	public unsafe partial class Annotation
	{
		public Annotation(CPdfAnnotation* annotation) { throw new NotSupportedException(); }
		internal static Annotation Create(CPdfAnnotation* annotation) { throw new NotSupportedException(); }
		private void DisposeMemoryManaged_m_pAnnotation() { throw new NotSupportedException(); }
	}

	public partial class Page
	{
		public void SetAnnotationRect(Annotation annotation, double left, double bottom, double right, double top) { throw new NotSupportedException(); }
	}

	public partial class Document
	{
		public Task EmbedAnnotationsAsync(ISet<ObjectId> annotations, bool removeAnnotations, CancellationToken cancellationToken, IProgress<float> progress) { throw new NotSupportedException(); }
	}

	public partial class FileSpecification
	{
		unsafe internal int Init(CPdfDocument* document, CPdfFileSpecification* fileSpecification) { return -989; }
		private void DisposeMemoryManaged_m_pFS() { throw new NotSupportedException(); }
	}
}

// Forms, form fields, rich text styles

// Name dictionary, optional content, updates, XFA, page import

// Layout, page text, rendering, XPS, fonts
