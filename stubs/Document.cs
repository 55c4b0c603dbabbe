// Stand-in for the SDK's native core: the native document (a PDFsharp document opened for
// modification), its pages and their observers, opening as a task, and the file lock.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

/// <summary>
/// The state of a native document.
/// </summary>
internal sealed partial class NativeDocument
{
    private static readonly ConditionalWeakTable<PdfDocument, NativeDocument> ByPdf = new ConditionalWeakTable<PdfDocument, NativeDocument>();

    public PdfDocument Pdf;
    /// <summary>
    /// The file as read when it was opened; an encrypted one is opened again from it with the password.
    /// </summary>
    public byte[] Source;
    public string Password;
    public nint Environment;
    /// <summary>
    /// The document's observer: a VertexRef slot holding its Document.Observer.
    /// </summary>
    public nint Observer;
    /// <summary>
    /// The observers of each page: VolumeKey slots holding a WeakReference to the Page.
    /// </summary>
    public readonly Dictionary<PdfPage, List<nint>> PageObservers = new Dictionary<PdfPage, List<nint>>(ReferenceEqualityComparer.Instance);

    public bool RequiresPassword => Pdf == null;

    public void SetPdf(PdfDocument pdf)
    {
        Pdf = pdf;
        if (pdf != null)
            ByPdf.AddOrUpdate(pdf, this);
    }

    public static unsafe NativeDocument Of(CPdfDocument* document) => Module1.StateOf<NativeDocument>(document);

    public static unsafe NativeDocument Of(CPdfDocumentBase* document) => Module1.StateOf<NativeDocument>(document);

    public static NativeDocument Of(PdfDocument pdf) => pdf != null && ByPdf.TryGetValue(pdf, out NativeDocument document) ? document : null;

    /// <summary>
    /// The caller's environment, the host that the document's scripts and actions call back.
    /// </summary>
    public unsafe PDF.Environment Host => NativeMethods.EnvironmentOf(NativeMethods.EnvironmentOf((CPdfDocumentEnvironment*)Environment));

    public unsafe PDF.Document.Observer ObserverTarget => Observer == 0 ? null : Module1.ReadDocumentObserverRef((VertexRef*)Observer);

    /// <summary>
    /// The managed pages that observe the page, alive ones only.
    /// </summary>
    public IEnumerable<PDF.Page> PagesOf(PdfPage page)
    {
        if (!PageObservers.TryGetValue(page, out List<nint> observers))
            yield break;
        foreach (nint observer in observers.ToArray())
        {
            if (PageOf(observer).TryGetTarget(out PDF.Page target))
                yield return target;
        }
    }

    private static unsafe WeakReference<PDF.Page> PageOf(nint observer) => Module1.ReadPageWeakRef((VolumeKey*)observer);

    /// <summary>
    /// Opens a PDF from its bytes; an encrypted one that needs a password is opened without its
    /// objects (Pdf null) until the password is given.
    /// </summary>
    public static int Open(byte[] source, string password, out PdfDocument pdf)
    {
        bool passwordAsked = false;
        pdf = null;
        try
        {
            pdf = password == null
                ? PdfReader.Open(new MemoryStream(source), PdfDocumentOpenMode.Modify, args => { passwordAsked = true; args.Abort = true; })
                : PdfReader.Open(new MemoryStream(source), password, PdfDocumentOpenMode.Modify);
            return 0;
        }
        catch (Exception) when (passwordAsked)
        {
            return 0;
        }
        catch (PdfReaderException) when (password != null)
        {
            return -996;
        }
        catch (Exception)
        {
            return -997;
        }
    }
}

internal partial class Module1
{
    /// <summary>
    /// Opens the document in a task of the stand-in; the result is written to *result and the
    /// observer is told the result code when the task ends.
    /// </summary>
    internal static unsafe int CPdfDocumentEnvironment_OpenDocumentAsync(CPdfDocumentEnvironment* environment, ScriptHandle* path, ulong reserved, CPdfDocument** result, CPdfCancellationSignal* cancellationSignal, CPdfAsyncTaskObserver* observer, IPdfRefObject** taskHandle)
    {
        if (path == null || result == null)
            return -996;
        string file = new string((char*)path);
        nint environmentPointer = (nint)environment, resultPointer = (nint)result, observerPointer = (nint)observer;
        Task<int> work = Task.Run(() =>
        {
            int code = -997;
            try
            {
                code = OpenNativeDocument(file, environmentPointer, resultPointer);
            }
            finally
            {
                CompleteAsyncTask(observerPointer, code);
            }
            return code;
        });
        if (taskHandle != null)
            *taskHandle = NativeOf<IPdfRefObject>(work);
        return 0;
    }

    private static unsafe int OpenNativeDocument(string file, nint environment, nint result)
    {
        byte[] source;
        try
        {
            source = File.ReadAllBytes(file);
        }
        catch (FileNotFoundException)
        {
            return -999;
        }
        catch (DirectoryNotFoundException)
        {
            return -999;
        }
        catch (UnauthorizedAccessException)
        {
            return -993;
        }
        int code = NativeDocument.Open(source, null, out PdfDocument pdf);
        if (code != 0)
            return code;
        NativeDocument document = new NativeDocument { Source = source, Environment = environment };
        document.SetPdf(pdf);
        // An encrypted file whose user password is empty opens without asking, as in any reader.
        if (document.RequiresPassword)
            document.SetPassword("");
        else
            ScriptEngine.RunInitScripts(document);
        *(CPdfDocument**)result = NativeOf<CPdfDocument>(document);
        return 0;
    }

    /// <summary>
    /// Tells the managed task wrapper behind a native task observer that its task ended.
    /// </summary>
    internal static unsafe void CompleteAsyncTask(nint observer, int code)
    {
        StateOf<PdfAsyncTaskWrapper>((void*)observer)?.OnCompleted(code);
    }
}

internal static partial class NativeMethods
{
    internal static unsafe void _SetObserver(CPdfDocument* document, IPdfDocumentObserver* observer)
    {
        NativeDocument.Of(document).Observer = (nint)observer;
    }

    internal static unsafe void _ReleaseDocument(CPdfDocument* document)
    {
        Module1.Release(document);
    }

    internal static unsafe ulong _PdfPageCount(CPdfDocument* document)
    {
        NativeDocument state = NativeDocument.Of(document);
        return state == null || state.Pdf == null ? 0UL : (ulong)state.Pdf.PageCount;
    }

    /// <summary>
    /// The native page at the index, observed by the given page observer until _ReleasePage.
    /// </summary>
    internal static unsafe int _PdfPage(CPdfDocument* document, int index, IPdfPageObserver* observer, CPdfPage** result)
    {
        NativeDocument state = NativeDocument.Of(document);
        if (state == null)
            return -999;
        if (state.Pdf == null)
            return -993;
        if (index < 0 || index >= state.Pdf.PageCount)
            return -996;
        PdfPage page = state.Pdf.Pages[index];
        if (!state.PageObservers.TryGetValue(page, out List<nint> observers))
            state.PageObservers[page] = observers = new List<nint>();
        observers.Add((nint)observer);
        *result = Module1.NativeOf<CPdfPage>(page);
        return 0;
    }

    internal static unsafe void _ReleasePage(CPdfPage* page, IPdfPageObserver* observer)
    {
        PdfPage pdfPage = Module1.StateOf<PdfPage>(page);
        NativeDocument state = pdfPage == null ? null : NativeDocument.Of(pdfPage.Owner);
        if (state != null && state.PageObservers.TryGetValue(pdfPage, out List<nint> observers))
            observers.Remove((nint)observer);
        Module1.Release(page);
    }

    /// <summary>
    /// Holds the file open for reading, so others may read it but not change it.
    /// </summary>
    internal static unsafe int _LockFile(string path, CPdfFile** result)
    {
        try
        {
            *result = Module1.NativeOf<CPdfFile>(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read));
            return 0;
        }
        catch (IOException)
        {
            return -993;
        }
    }

    internal static unsafe void _UnlockFile(CPdfFile* file)
    {
        Module1.StateOf<FileStream>(file)?.Dispose();
        Module1.Release(file);
    }
}

internal partial class Module1
{
    internal static unsafe int CPdfPage_GetRotation(CPdfPage* page)
    {
        PdfPage pdfPage = StateOf<PdfPage>(page);
        return pdfPage == null ? 0 : ((pdfPage.Rotate % 360) + 360) % 360;
    }
}
