/*
 * Wraps a native action sequence whose 24-byte block this object owns. Each native call is
 * followed by GC.KeepAlive, so the finalizer cannot free the block while that call still uses it.
 * Dispose and the finalizer share one teardown: it resets the native sequence, frees the block and
 * clears the pointer, so a second Dispose does nothing.
 */
using System;
using System.Runtime.InteropServices;
using static Module1;

namespace PDF
{
    /// <summary>
    /// <p>The class provides an ability to combine several actions. Actions will be performed sequentially.
    /// Action sequences enclosed in other action sequences are allowed.</p>
    /// </summary>
    public partial class ActionSequence : IDisposable
    {
        public unsafe void AddAction(Action action)
        {
            Error.ThrowIfError(CPdfActionSequence_AddAction(m_pActionSequence, action.PdfAction, false));
            GC.KeepAlive(this);
        }

        public unsafe void InsertAction(int index, Action action)
        {
            Error.ThrowIfError(CPdfActionSequence_InsertAction(m_pActionSequence, (UInt64)index, action.PdfAction));
            GC.KeepAlive(this);
        }

        public unsafe void RemoveAction(int index)
        {
            CPdfActionSequence_RemoveAction(m_pActionSequence, (UInt64)index);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Holding the document keeps it reachable for as long as this sequence is.
        /// </summary>
        private Document mDocument;

        private unsafe CPdfActionSequence* m_pActionSequence;

        private unsafe void DisposeMemoryManaged_m_pActionSequence()
        {
            CPdfActionSequence* obj = m_pActionSequence;
            if (obj != null)
            {
                // Reset runs on the native object before delete returns its 24 bytes, the same
                // size the constructor allocated.
                CPdfActionSequence_Reset(obj);
                delete(obj, 24);
            }
            m_pActionSequence = null;
        }

        ~ActionSequence()
        {
            Dispose(false);
        }

        /// http://msdn.microsoft.com/en-us/library/b1yfkh5e%28v=VS.100%29.aspx
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            DisposeMemoryManaged_m_pActionSequence();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);

            GC.KeepAlive(this);
        }
    }
}
