using System.Diagnostics.CodeAnalysis;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;


/// <summary>
/// Represents a class used to wrap a file opening operation into a task.
/// </summary>
internal class OpenDocumentTaskWrapper
{
    private PDF.Document mDocument;
    private string mPath;



    /// <summary>
    /// Only stores the document and the path; nothing is opened until the task runs.
    /// </summary>
    public OpenDocumentTaskWrapper(PDF.Document document, string path)
    {
        mDocument = document;
        mPath = path;
    }

    /// <summary>
    /// Opens the file with the native open task and hands the opened document to the wrapper; the
    /// task ends with an Error carrying the engine's code when the file cannot be opened.
    /// </summary>
    public async System.Threading.Tasks.Task Run()
    {
        using (PdfAsyncTaskWrapper task = new PdfAsyncTaskWrapper())
        {
            nint result = Start(task);
            try
            {
                PDF.Error.ThrowIfError(await (System.Threading.Tasks.Task<int>)task.Task);
                Opened(result);
            }
            finally
            {
                Release(result);
            }
        }
    }

    private unsafe nint Start(PdfAsyncTaskWrapper task)
    {
        CPdfDocument** result = (CPdfDocument**)Module1.@new(8);
        IPdfRefObject* handle = null;
        int err;
        fixed (char* path = mPath)
        {
            err = Module1.OpenDocumentAsync(mDocument.Environment.PdfDocumentEnvironment(), (ScriptHandle*)path, result, null, task.Observer, &handle);
        }
        task.Attach(handle);
        if (err != 0)
        {
            Module1.delete(result, 8UL);
            PDF.Error.ThrowIfError(err);
        }
        return (nint)result;
    }

    private unsafe void Opened(nint result)
    {
        mDocument.Opened(*(CPdfDocument**)result, mPath);
    }

    private unsafe void Release(nint result)
    {
        Module1.delete((void*)result, 8UL);
    }
}
