using System;
using System.Threading.Tasks;

namespace PDF
{
	public partial class Document
	{
		/// <summary>
		/// Creates a document in the given environment; <c>OpenAsync</c> opens a file in it.
		/// </summary>
		/// <param name="environment">Document environment</param>
		public unsafe Document(DocumentEnvironment environment)
		{
			mEnvironment = environment;
			// The native observer is a GCHandle slot holding this document's Observer, through
			// which the native document raises the document's events.
			VertexRef* observer = Module1.AllocDocumentObserverRef((VertexRef*)Module1.@new(8));
			Module1.WriteDocumentObserverRef(observer, new Observer(this));
			m_pObserver = (IPdfDocumentObserver*)observer;
		}

		/// <summary>
		/// Opens the PDF file at <paramref name="path"/>. The file stays locked against changes until the document
		/// is disposed.
		/// </summary>
		/// <param name="path">Path of the PDF file</param>
		public Task OpenAsync(string path)
		{
			return new OpenDocumentTaskWrapper(this, path).Run();
		}

		internal unsafe void Opened(CPdfDocument* document, string path)
		{
			m_pDocument = document;
			mPath = path;
			NativeMethods._SetObserver(m_pDocument, m_pObserver);
			mContainsXFA = NativeMethods._PdfContainsXFA(m_pDocument);
			LockFile(path);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Locks <paramref name="path"/> against changes by others, releasing the file locked before.
		/// </summary>
		private unsafe void LockFile(string path)
		{
			if (m_pLockFile != null)
			{
				NativeMethods._UnlockFile(m_pLockFile);
				m_pLockFile = null;
			}
			if (path != null)
			{
				CPdfFile* file;
				Error.ThrowIfError(NativeMethods._LockFile(path, &file));
				m_pLockFile = file;
			}
		}

		/// <summary>
		/// Releases the file lock, the native document and its observer, each once.
		/// </summary>
		private unsafe void UnPatchSave()
		{
			LockFile(null);
			if (m_pDocument != null)
			{
				NativeMethods._ReleaseDocument(m_pDocument);
				m_pDocument = null;
			}
			if (m_pObserver != null)
			{
				Module1.FreeDocumentObserverRef((VertexRef*)m_pObserver);
				Module1.delete(m_pObserver, 8UL);
				m_pObserver = null;
			}
		}
	}
}
