using System;
using System.Security.Permissions;
using System.Runtime.ExceptionServices;

namespace PDF
{
	/// <summary>
	/// 非同期化メソッドの実行オブジェクトを表す
	/// </summary>
    public partial class Event
        : IDisposable
	{
		/// <summary>
		/// 非同期化メソッドの実行が終了したときに発生
		/// </summary>
		public event EventHandler Completed;
		
		/// <summary>
		/// <see cref="Completed"/>イベントを発生
		/// </summary>
		protected void raise_Completed(object sender, EventArgs e)
        {
            if( null != Completed )
                Completed( sender, e );
		}

		/// <summary>
		/// The native event is attached by the constructor this one chains to.
		/// </summary>
		public unsafe Event() : this(Module1.AllocEventTargetHandle((QueueJob*)Module1.@new(8)))
		{
		}

		#region 内部メンバ
        /// <summary>
        /// Called when the asynchronous task finishes, with the native error code. Completed is
        /// raised either way; then a handler's exception is thrown again, and a failure code is
        /// thrown as an Error, so both reach the caller.
        /// </summary>
        internal virtual void OnResult(int error)
        {
            Exception exc = null;
            try
            {
                raise_Completed(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                exc = ex;
                System.Diagnostics.Debug.WriteLine(exc);
            }
            // Keeps this instance reachable until the handlers have run, so the finalizer cannot
            // release native state while Completed is being raised.
            GC.KeepAlive(this);
            if (exc != null)
                ExceptionDispatchInfo.Capture(exc).Throw();
            Error.ThrowIfError(error);
        }

		unsafe internal CPdfEvent* PdfEvent()
		{
			return m_event;
		}

		/// <summary>
		/// Null once the native event is released; PdfEvent returns it as it is.
		/// </summary>
		unsafe private CPdfEvent* m_event = null;
		#endregion

		#region IDisposable メンバ

		~Event()
		{
			Dispose( false );
		}

		/// <summary>
		/// リソースを解放する
		/// </summary>
		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// リソースを解放する
		/// </summary>
		/// <param name="disposing">マネージリソースも解放するときにTrue、アンマネージリソースのみを解放するときにはFalse</param>
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose( bool disposing )
		{
            // The same release runs from Dispose and from the finalizer, so it is called whatever
            // the value of disposing.
            ReleaseUnmanaged();
        }

		#endregion
	}
}
