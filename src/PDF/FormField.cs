/*
 * Base of the form field wrappers, owning one reference of a native field, which Dispose(bool)
 * releases when called from Dispose or the finalizer. The flag properties read and write bits of
 * the field flags through SetFlag. SetFlag sets a bit by passing it as both mask and value, and
 * clears it by passing 0 as the value. The other members hand m_pField to native calls and keep
 * the field alive until those calls return.
 */
using System;
using System.Runtime.InteropServices;
using static Module1;

namespace PDF
{
    /// <summary>
    /// Base class for FormField objects
    /// </summary>
    public partial class FormField : IDisposable
    {
		~FormField()
		{
			Dispose( false );
		}

		/// http://msdn.microsoft.com/en-us/library/b1yfkh5e%28v=VS.100%29.aspx
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose( [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing )
		{
			DisposeMemoryManaged_m_pField();
		}

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );

			GC.KeepAlive(this);
		}

        /// <summary>
        /// For example, SetFlag(2, true) calls CPdfFormField_SetFlag(m_pField, 2, 2), and
        /// SetFlag(2, false) calls it with 2 and 0; a failing code throws.
        /// </summary>
        protected unsafe void SetFlag(int flag, [MarshalAs(UnmanagedType.U1)]bool value)
        {
            int iRes;
            if (value == true)
            {
                iRes = CPdfFormField_SetFlag(m_pField, flag, flag);
            }
            else
            {
                iRes = CPdfFormField_SetFlag(m_pField, flag, 0);
            }
            Error.ThrowIfError(iRes);
            GC.KeepAlive(this);
        }

        unsafe public bool IsReadOnly
        { 
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Bit 1 counts as set only when the native call returns the mask value 1 itself.
                bool result = (CPdfFormField_IsFlag(PdfFormField(), 1) == 1) ? true : false;
                GC.KeepAlive(this);
                return result;
            }
            [param:MarshalAs(UnmanagedType.U1)]
            set
            {
                SetFlag(1, value);
            }
        }

		unsafe public bool IsRequired
        {
            [return: MarshalAs(UnmanagedType.U1)]
			get
			{
                // Likewise, bit 2 counts as set only when the call returns 2.
                bool result = (CPdfFormField_IsFlag(PdfFormField(), 2) == 2) ? true : false;
                GC.KeepAlive(this);
                return result;
			}
            [param: MarshalAs(UnmanagedType.U1)]
			set
			{
				SetFlag(2, value);
			}
		}

        public unsafe CPdfFormField* PdfFormField()
        {
            return m_pField;
        }

        unsafe public RichTextStyle DefaultStyle
        {
            set
            {
                CPdfFormField_SetStyle(PdfFormField(), value.PdfStyle());
                GC.KeepAlive(this);
            }
        }

		/// <summary>
		/// The alignment is passed to and from the native field unchanged, and a rejected value
		/// throws on set.
		/// </summary>
		unsafe public int TextAlignment
		{
			get
			{
                int result = CPdfFormField_GetTextAlignment(m_pField);
				GC.KeepAlive(this);
				return result;
			}
			set
			{
                Error.ThrowIfError(CPdfFormField_SetTextAlignment(m_pField, value));
				GC.KeepAlive(this);
			}
		}

        unsafe public void ResetValue()
        {
            // Restores the field's default value (/DV), as a reset-form action does.
            Error.ThrowIfError(CPdfFormField_ResetValue(PdfFormField()));
            GC.KeepAlive(this);
        }

        unsafe private CPdfFormField* m_pField;
    }
}
