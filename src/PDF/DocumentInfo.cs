using System;
using System.Runtime.InteropServices;

namespace PDF
{
	/// <summary>
	/// Provides information about a PDF document.
	/// </summary>
	public partial class DocumentInfo : IDisposable
	{
		#region Protected Members/Attributes

		// A pointer to the native CPdfDocument being wrapped.
		unsafe protected CPdfDocument* m_pDocument;
		#endregion

		#region Protected Methods
		/// <summary>
		/// This attribute lets native teardown faults in OnDispose be caught; the bVal flag is not
		/// read.
		/// </summary>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bVal)
		{
			OnDispose();
		}

		/// <summary>
		/// Release all resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// The finalizer is suppressed only after a successful dispose, so the native document
			// is still cleaned up if Dispose throws.
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
		#endregion
	}
}
