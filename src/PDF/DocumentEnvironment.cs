/*
 * Holds the managed handle for a native CPdfDocumentEnvironment pointer, tied to the Environment
 * it was created for, and releases that native object through _FreeDocumentEnvironment when
 * disposed. The two-argument factory forwards to a three-argument overload with true as the last
 * argument. PdfDocumentEnvironment hands the raw pointer to code inside the assembly.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace PDF
{
    public partial class DocumentEnvironment : IDisposable
    {
        public static DocumentEnvironment CreateEnvironment(Environment environment, string cacheDir)
        {
            return CreateEnvironment(environment, cacheDir, true);
        }

        /// <summary>
        /// The environment that created the document that created this environment
        /// </summary>
        public Environment Environment
        {
            get
            {
                return mEnvironment;
            }
        }

        /// <summary>
        /// the global environment
        /// </summary>
        private Environment mEnvironment;

        #region Private
        internal unsafe CPdfDocumentEnvironment* PdfDocumentEnvironment()
        {
            return m_pDocumentEnvironment;
        }
        #endregion

        #region Native/Public/private

        /// <summary>
        /// Null until assigned, so PdfDocumentEnvironment returns null for an environment whose
        /// pointer was never set.
        /// </summary>
        private unsafe CPdfDocumentEnvironment* m_pDocumentEnvironment = null;
        #endregion

        #region Callbacks
        private void FreeDocumentEnvironment()
        {
            _FreeDocumentEnvironment();
        }
        #endregion

        #region IDisposable Members
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches make the same call, so the native object is released whatever value
            // the disposing flag has.
            if (disposing)
            {
                _FreeDocumentEnvironment();
            }
            else
            {
                _FreeDocumentEnvironment();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed only after the native free has run.
            GC.SuppressFinalize(this);
            // KeepAlive keeps this object reachable until the free and the suppression have
            // finished.
            GC.KeepAlive(this);
        }
        #endregion
    }
}
