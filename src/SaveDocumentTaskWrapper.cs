using System.Diagnostics.CodeAnalysis;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;


/// <summary>
/// Represents a class used to wrap a file saving operation into a task.
/// </summary>
internal class SaveDocumentTaskWrapper
{
    private PDF.Document mDocument;
    private string mPrevPath;
    private string mNewPath;



    /// <summary>
    /// Keeps both the previous path and the new path so the save operation can tell them apart.
    /// </summary>
    public SaveDocumentTaskWrapper(PDF.Document document, string prevPath, string newPath)
    {
        mDocument = document;
        mPrevPath = prevPath;
        mNewPath = newPath;
    }

    /// <summary>
    /// Saves the document to the new path with the native save task, then lets the document take
    /// the result: OnSaveSuccess locks the saved file, or the previous one again and throws the
    /// engine's Error. A save that failed after cancellation ends as canceled.
    /// </summary>
    public async System.Threading.Tasks.Task Run(bool incremental, PDF.CompressionOptions compressionOptions, System.Threading.CancellationToken cancellationToken, System.IProgress<float> progress)
    {
        using (PdfAsyncTaskWrapper task = new PdfAsyncTaskWrapper())
        {
            nint natives = Start(task, incremental, compressionOptions, cancellationToken, progress, out int err);
            try
            {
                if (err == 0)
                    await task.Task;
            }
            finally
            {
                Release(natives);
            }
            try
            {
                mDocument.OnSaveSuccess();
            }
            catch (PDF.Error) when (cancellationToken.IsCancellationRequested)
            {
                throw new System.OperationCanceledException(cancellationToken);
            }
            mDocument.mPath = mNewPath;
        }
    }

    /// <summary>
    /// Starts the native save; the options block, the cancellation signal and the progress listener
    /// it reads are kept in one native block until Release.
    /// </summary>
    private unsafe nint Start(PdfAsyncTaskWrapper task, bool incremental, PDF.CompressionOptions compressionOptions, System.Threading.CancellationToken cancellationToken, System.IProgress<float> progress, out int err)
    {
        void** natives = (void**)Module1.@new(24);
        CPdfCompressionOptions* options = (CPdfCompressionOptions*)Module1.@new(16);
        Module1.SetJpegQuality(options, compressionOptions.JpegQuality ?? 0);
        *(double*)((byte*)options + 8) = compressionOptions.MaxImageDPI ?? 0;
        natives[0] = options;
        natives[1] = Module1.NativeOf<CPdfCancellationSignal>(cancellationToken);
        natives[2] = Module1.CreateProgressListener(progress);
        IPdfRefObject* handle = null;
        fixed (char* path = mNewPath)
        {
            err = NativeMethods._SaveDocumentAsync((CPdfDocumentBase*)mDocument.PdfDocument(), path, incremental, options, (CPdfCancellationSignal*)natives[1], (CPdfProgressListenerImpl*)natives[2], task.Observer, &handle);
        }
        task.Attach(handle);
        System.GC.KeepAlive(mDocument);
        return (nint)natives;
    }

    private unsafe void Release(nint block)
    {
        void** natives = (void**)block;
        Module1.delete(natives[0], 16UL);
        Module1.Release(natives[1]);
        Module1.delete(natives[2], 88UL);
        Module1.delete(natives, 24UL);
    }
}
