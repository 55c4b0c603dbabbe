using System;
using System.Threading;
using System.Threading.Tasks;

namespace PDF
{
	public partial class Document
	{
		/// <summary>
		/// Saves the PDF document to <paramref name="path"/> asynchronously with the native save task, which is
		/// handed the flag and the compression options. The file lock is released for the save, so the document
		/// can be saved over the file it was opened from; when the save ends, <c>OnSaveSuccess</c> locks the
		/// saved file, or the previous one again.
		/// </summary>
		/// <param name="path">The file path where the PDF will be saved.</param>
		/// <param name="incremental">Handed to the native save.</param>
		/// <param name="compressionOptions">Handed to the native save.</param>
		/// <param name="cancellationToken">A token to cancel the save operation if needed.</param>
		/// <param name="progress">Progress from 0.0 to 1.0.</param>
		private Task SaveOptimizedAsync(string path, bool incremental, CompressionOptions compressionOptions, CancellationToken cancellationToken, IProgress<float> progress)
		{
			mSaveSrcPath = mPath;
			mSaveDestPath = path;
			LockFile(null);
			return new SaveDocumentTaskWrapper(this, mSaveSrcPath, mSaveDestPath).Run(incremental, compressionOptions, cancellationToken, progress);
		}

		/// <summary>
		/// Stores the current state, e.g. modification status, user data, of the document. A subsequent call to
		/// the <c>RestoreLastStableState</c> method then restores that state.
		/// </summary>
		/// <param name="userData">User data of the new state</param>
		/// <param name="disableUndo">If set, prevents undoing to the new state.</param>
		public unsafe void PushState(Dictionary userData, bool disableUndo)
		{
			Error.ThrowIfError(NativeMethods._PushState((CPdfDocumentBase*)m_pDocument, userData == null ? null : userData.PdfDictionary(), disableUndo));
			GC.KeepAlive(userData);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Inserts <c>count</c> pages at <c>position</c>, and the existing pages at <c>position</c> etc.
		/// </summary>
		/// <param name="position">Number of pages preceding the new pages</param>
		/// <param name="count">Pages to be inserted</param>
		/// <param name="boundingBox">Page bounding box</param>
		/// <param name="userUnit">User unit</param>
		/// <param name="extendEndingPageLabelsRange">If set, extend next pagerange that doesn't start on the given page
		/// to cover the insertion, otherwise add a new range starting on the inserted page</param>
		public unsafe void InsertPages(int position, int count, Rect boundingBox, double userUnit, bool extendEndingPageLabelsRange)
		{
			Error.ThrowIfError(NativeMethods._PdfInsertPages(m_pDocument, position, count, boundingBox, userUnit, extendEndingPageLabelsRange));
			GC.KeepAlive(this);
		}
	}
}
