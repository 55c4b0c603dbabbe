using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;


/// <summary>
/// Represents a class used to wrap a native asynchronous operation into a task.
/// </summary>
internal partial class PdfAsyncTaskWrapper : IDisposable
{
    ~PdfAsyncTaskWrapper()
    {
        unsafe
        {
        // The finalizer runs only when Dispose was never called, since Dispose suppresses
        // finalization.
        FinalizeNative();
        }
    }



    public Task Task
    {
        get
        {
            var task = mTCS.Task;
            // Keeps the wrapper, which owns the native task, alive until the managed Task has been
            // read.
            GC.KeepAlive(this);
            return task;
        }
    }



    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        unsafe
        {
        if (disposing)
        {
            // Both branches release only native memory, so the finalizer path and the explicit
            // Dispose path behave the same.
            ReleaseNative();
        }    /* managed and unmanaged cleanup */
        else
        {
            ReleaseNative();
        }    /* unmanaged cleanup only */
        }
    }



    /// <summary>
    /// Releases managed and unmanaged resources.
    /// </summary>
    public void Dispose()
    {
        unsafe
        {
        Dispose(true);
        /* explicit Dispose() call means that
           the finalizer is now redundant */
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
        }
    }



    private unsafe IPdfAsyncTaskInternal* m_pTask;
    /// <summary>
    /// Holds the managed task that callers await; its result type is int.
    /// </summary>
    private TaskCompletionSource<int> mTCS;



    private unsafe void FinalizeNative()
    {
        ReleaseNative();
    }



}
