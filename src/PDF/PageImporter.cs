using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;


namespace PDF
{
    /// <summary>
    /// Imports pages from a source document into a destination document.
    /// </summary>
    public partial class PageImporter : IDisposable
    {
        /// <summary>
        /// Source and destination documents of the import; the undo state from Commit is pushed
        /// onto mDstDocument.
        /// </summary>
        private Document mSrcDocument;
        private Document mDstDocument;



        /// <summary>
        /// The finalizer runs only when Dispose was never called, since Dispose suppresses
        /// finalization.
        /// </summary>
        ~PageImporter()
        {
            unsafe
            {
            FinalizeNative();
            }
        }

        /// <summary>
        /// Commits the import and pushes an undo state onto the destination document.
        /// </summary>
        public void Commit()
        {
            unsafe
            {
                Dictionary d = new Dictionary();

                // The fresh empty dictionary is passed as the state; false is forwarded unchanged
                // to PushState.
                mDstDocument.PushState(d, false);

                // Keeps this object reachable until PushState returns, so the finalizer cannot
                // release native state mid-call.
                GC.KeepAlive(this);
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



        private unsafe CPdfPageImporter* m_pPageImporter;



        private unsafe void FinalizeNative()
        {
            ReleaseNative();
        }



    }
}
