using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Authentication;


namespace PDF
{
    /// <summary>
    /// Represents a security handler of a document.
    /// </summary>
    public partial class SecurityHandler : IDisposable
    {
        /// <summary>
        /// The finalizer runs only when Dispose was never called, since Dispose suppresses
        /// finalization.
        /// </summary>
        ~SecurityHandler()
        {
            unsafe
            {
            FinalizeNative();
            }
        }



        /// <summary>
        /// Returns the raw native pointer; it is only valid while this object is alive and not yet
        /// disposed.
        /// </summary>
        public unsafe CPdfSecurityHandler* PdfSecurityHandler()
        {
            return m_pSecurityHandler;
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
        /// Releases the managed and unmanaged resources used by the object.
        /// </summary>
        public void Dispose()
        {
            unsafe
            {
            Dispose(true);
            /* explicit Dispose() call means that
               the finalizer is now redundant */
            GC.SuppressFinalize(this);
            // Prevents finalization from starting before Dispose has finished on this instance.
            GC.KeepAlive(this);
            }
        }



        protected Document mDocument;
        protected unsafe CPdfSecurityHandler* m_pSecurityHandler;



        private unsafe void FinalizeNative()
        {
            ReleaseNative();
        }



    }
}
