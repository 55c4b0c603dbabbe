/*
 * Base wrapper over a native annotation pointer. Equality compares the exact runtime type and the
 * wrapped pointer, not the annotation's contents, and == and != both route through Equals. The
 * properties and most methods forward to one native call on m_pAnnotation and then call
 * GC.KeepAlive, so the finalizer cannot release the native annotation during that call. Calls
 * whose native result is a status pass it to Error.ThrowIfError. Dispose and the finalizer share
 * one release path.
 */
using System;
using System.Runtime.InteropServices;
using static Module1;

namespace PDF
{
    /// <summary>
    /// Base annotation class.
    /// </summary>
    public unsafe partial class Annotation : IDisposable
    {
        /// Appearance modes which may be used to select a field's subordinate object.
        public enum AppearanceMode
        {
            Normal = 0,     ///< Whether the annotation is displayed normally
            Rollover = 1,   ///< Whether the cursor is currently rolled over the annotation
            Down = 2        ///< Whether the mouse button is pressed within the annotation
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override unsafe bool Equals(object other)
        {
            // Two wrappers are equal only if they have the same runtime type and wrap the same
            // pointer. A LinkAnnotation and a base Annotation over one pointer compare unequal,
            // while two separate LinkAnnotation wrappers over one pointer compare equal.
            bool result = (other != null ? (other.GetType() == GetType() ?
                (this.m_pAnnotation == ((Annotation)other).m_pAnnotation ? true : false) : false) : false);
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public static bool operator ==(Annotation l, Annotation r)
        {
            // Casting to object skips this operator, so the null test does not recurse. Two nulls
            // are equal, and a null compared with a non-null is not.
            if ((object)l == null)
            {
                return ((object)r == null ? true : false);
            }
            else
            {
                return l.Equals(r);
            }
        }

        public static bool operator !=(Annotation l, Annotation r)
        {
            return !(l == r);
        }

        /// <summary>
        /// Releases the native reference if Dispose was never called.
        /// </summary>
        ~Annotation()
        {
            Dispose( false );
        }

		/// http://msdn.microsoft.com/en-us/library/b1yfkh5e%28v=VS.100%29.aspx
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose( [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing )
		{
			DisposeMemoryManaged_m_pAnnotation();
		}

		public void Dispose()
		{
			Dispose( true );
			// After an explicit Dispose the finalizer has nothing left to release, so it is
			// suppressed.
			GC.SuppressFinalize( this );

			GC.KeepAlive(this);
		}

        public void CheckType(CPdfAnnotation.TType type)
        {
        }

        /// <summary>
        /// The annotation has an internal name, which is used when referring to the annotation via the API. 
        /// Because this Id is used internally, it can not be changed by the user.
        /// </summary>
        unsafe public bool HasReservedId
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = CPdfAnnotation_IsReservedId(m_pAnnotation);
                GC.KeepAlive(this);
                return result;
            }
        }

        unsafe public bool IsMaskedAsQuickSign
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = CPdfAnnotation_IsMarkedAsQuickSig(m_pAnnotation);
                GC.KeepAlive(this);
                return result;
            }
        }

        unsafe public bool IsVisible
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = CPdfAnnotation_IsVisible(m_pAnnotation);
                GC.KeepAlive(this);
                return result;
            }
        }

        unsafe public bool IsFocused
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = CPdfAnnotation_IsFocused(m_pAnnotation);
                GC.KeepAlive(this);
                return result;
            }
        }

        unsafe public bool IsLocked
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = CPdfAnnotation_IsLocked(m_pAnnotation);
                GC.KeepAlive(this);
                return result;
            }
            // Locks or unlocks the annotation natively; the native call returns no status to
            // check.
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                CPdfAnnotation_Lock(m_pAnnotation, value);
                GC.KeepAlive(this);
            }
        }

        unsafe public void Reload(Page page)
        {
            // A null page passes a null pointer to the native repair call, whose status
            // Error.ThrowIfError then checks.
            CPdfPage* pageValue = null;
            if (page != null)
                pageValue = page.PdfPage();
            Error.ThrowIfError(CPdfAnnotation_Repair(m_pAnnotation, pageValue));
            GC.KeepAlive(this);
        }

        unsafe public void Focus()
        {
            Error.ThrowIfError(CPdfAnnotation_Focus(m_pAnnotation));
            GC.KeepAlive(this);
        }

        unsafe public void SetColor(byte r, byte g, byte b)
        {
            CPdfAnnotation_SetColor(m_pAnnotation, r, g, b);
            GC.KeepAlive(this);
        }

        unsafe public void ClearColor()
        {
            CPdfAnnotation_ClearColor(m_pAnnotation);
            GC.KeepAlive(this);
        }

        unsafe public CPdfAnnotation* PdfAnnotation()
        {
            return m_pAnnotation;
        }

        unsafe public AnnotationFlags Flags
        { 
            get
            {
                // The native flag bits are cast directly to AnnotationFlags, so bits without a
                // named member are kept as they are.
                AnnotationFlags result = (AnnotationFlags)GetAnnotationFlags(m_pAnnotation);
                GC.KeepAlive(this);
                return result;
            } 
            set 
            { 
                CPdfAnnotation_SetFlags(m_pAnnotation, (UInt32)value);
                GC.KeepAlive(this);
            }
        }

        unsafe public AnnotationBorderStyle BorderStyle
        { 
            get
            {
                AnnotationBorderStyle result = (AnnotationBorderStyle)CPdfAnnotation_GetBorderStyle(m_pAnnotation);
                GC.KeepAlive(this);
                return result;
            }
            set 
            {
                // Unlike the getter, setting the style checks the native status and can throw.
                Error.ThrowIfError(CPdfAnnotation_SetBorderStyle(m_pAnnotation, (CPdfAnnotation.TBorderStyle)value));
                GC.KeepAlive(this);
			} 
		}

        unsafe public bool HasValidAppearanceStream
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = CPdfAnnotation_HasValidAppearanceStream(m_pAnnotation);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Write-only: the opacity is set as a byte and removed with ClearStrokeOpacity, and there
        /// is no getter.
        /// </summary>
        unsafe public byte StrokeOpacity
        {
            set 
            {
                CPdfAnnotation_SetOpacity(m_pAnnotation, value);
                GC.KeepAlive(this);
            }
        }

        unsafe public void ClearStrokeOpacity()
        {
            CPdfAnnotation_ClearOpacity(m_pAnnotation);
            GC.KeepAlive(this);
        }

		/// <summary>
		/// Protected so subclasses can reach the native annotation; it is null once disposed.
		/// </summary>
		unsafe protected CPdfAnnotation* m_pAnnotation = null;
    }
}
