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
}
