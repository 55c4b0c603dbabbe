/*
 * Embeds annotation appearances through the native core. EmbedAnnotationsAsync starts the work
 * through StartEmbedding and awaits the wrapper's task for the native result code. StartEmbedding
 * copies the set into an array, pins it for the native call and attaches the returned handle to
 * the task before checking the start status.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PDF
{
	public partial class Document
	{
		/// <summary>
		/// Draws the normal appearances of the annotations into the contents of their pages and, when
		/// <paramref name="removeAnnotations"/> is set, removes the annotations.
		/// </summary>
		public async Task EmbedAnnotationsAsync(ISet<ObjectId> annotations, bool removeAnnotations, CancellationToken cancellationToken, IProgress<float> progress)
		{
			using (PdfAsyncTaskWrapper task = new PdfAsyncTaskWrapper())
			{
				StartEmbedding(task, annotations, removeAnnotations, cancellationToken, progress);
				int result = await (Task<int>)task.Task;
				// Cancellation is checked before the result code, so a cancelled run throws
				// OperationCanceledException instead of a PDF error.
				cancellationToken.ThrowIfCancellationRequested();
				Error.ThrowIfError(result);
			}
		}

		private unsafe void StartEmbedding(PdfAsyncTaskWrapper task, ISet<ObjectId> annotations, bool removeAnnotations, CancellationToken cancellationToken, IProgress<float> progress)
		{
			ObjectId[] ids = new ObjectId[annotations.Count];
			annotations.CopyTo(ids, 0);
			IPdfRefObject* handle = null;
			int err;
			fixed (ObjectId* first = ids)
			{
				err = NativeMethods._EmbedAnnotations(m_pDocument, first, (ulong)ids.Length, removeAnnotations, cancellationToken, progress, task.Observer, &handle);
			}
			task.Attach(handle);
			GC.KeepAlive(this);
			Error.ThrowIfError(err);
		}
	}
}
