/*
 * Wraps a native form and releases its one reference through Dispose(bool), reached from both
 * Dispose and the finalizer. Other members hand m_pForm to a native call, turn a failing result
 * code into an exception through Error.ThrowIfError, and keep the form alive until the call
 * returns, so the finalizer cannot release the pointer mid-call.
 */
using System;
using System.Runtime.InteropServices;
using static Module1;

namespace PDF
{
    public partial class Form : IDisposable
    {
        ~Form()
        {
            Dispose(false);
        }

        /// http://msdn.microsoft.com/en-us/library/b1yfkh5e%28v=VS.100%29.aspx
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            // The disposing flag is not consulted, so Dispose and the finalizer release the same
            // way.
            DisposeMemoryManaged_m_pForm();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);

            GC.KeepAlive(this);
        }

        public FormField AddField<T>() where T : FormField
        {
            // The cast picks the named overload, and null asks it for a unique name.
            return AddField<T>((string)null);
        }

        /// <summary>
        /// Removes a form field from the form.
        /// </summary>
        unsafe public void RemoveField(FormField field)
        {
            Error.ThrowIfError(CPdfForm_RemoveField(m_pForm, field.PdfFormField()));
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Locks all fields of the form.
        /// </summary>
        unsafe public void LockFields()
        {
            Error.ThrowIfError(CPdfForm_Lock(m_pForm));
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Checks if the form is empty (there are no fields)
        /// </summary>
        unsafe public bool IsEmpty
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = CPdfForm_GetIsEmpty(m_pForm);
                GC.KeepAlive(this);
                return result;
            }
        }

        unsafe private CPdfForm* m_pForm;
    }
}
