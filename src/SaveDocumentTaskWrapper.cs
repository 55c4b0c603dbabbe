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
}
