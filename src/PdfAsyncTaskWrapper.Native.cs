using System.Threading.Tasks;

internal partial class PdfAsyncTaskWrapper
{
    /// <summary>
    /// The native observer that the native task reports its end to.
    /// </summary>
    private unsafe CPdfAsyncTaskObserver* m_pObserver;

    public unsafe PdfAsyncTaskWrapper()
    {
        mTCS = new TaskCompletionSource<int>(TaskCreationOptions.RunContinuationsAsynchronously);
        m_pObserver = Module1.NativeOf<CPdfAsyncTaskObserver>(this);
    }

    internal unsafe CPdfAsyncTaskObserver* Observer
    {
        get { return m_pObserver; }
    }

    /// <summary>
    /// Takes over the native task that reports to this wrapper.
    /// </summary>
    internal unsafe void Attach(IPdfRefObject* task)
    {
        m_pTask = (IPdfAsyncTaskInternal*)task;
    }

    /// <summary>
    /// Called by the native task when it ends; the task completes with the result code.
    /// </summary>
    internal void OnCompleted(int result)
    {
        mTCS.TrySetResult(result);
    }

    private unsafe void ReleaseNative()
    {
        Module1.Release(m_pTask);
        m_pTask = null;
        Module1.Release(m_pObserver);
        m_pObserver = null;
    }
}
