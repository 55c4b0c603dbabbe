using System;
using System.Runtime.InteropServices;

namespace PDF
{
	/// <summary>
	///  A destination specifies the view of a document to be displayed when opened.
	/// </summary>
	public partial class Destination : IDisposable
	{
		public unsafe DestinationType Type
		{
			get
			{
				// The first int of the native destination is read as its type, so this depends on
				// the native layout keeping the type field at offset zero.
				DestinationType value = (DestinationType)(*(int*)m_pDestination);
				// Keeps this wrapper reachable until the read is done, so the finalizer cannot
				// free the native destination mid-read.
				GC.KeepAlive(this);
				return value;
			}
		}

		~Destination()
		{
			Dispose( false );
		}

		/// http://msdn.microsoft.com/en-us/library/b1yfkh5e%28v=VS.100%29.aspx
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose( [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing )
		{
			DisposeMemoryManaged_m_pDestination();
		}

		public void Dispose()
		{
			Dispose( true );
			// The native memory is already freed here, so the finalizer is skipped.
			GC.SuppressFinalize( this );

			GC.KeepAlive(this);
		}

		protected unsafe CPdfDestination* m_pDestination;
	}
}
