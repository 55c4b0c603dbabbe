/*
 * Owns a 208-byte native rich-text style that CreateNativeStyle allocates and constructs. Its
 * write-only properties forward each value to the native style with a fixed unit, and a failing
 * code is thrown through Error. A style can start empty, be copied from another style or from a
 * native style, and be merged with a base style. The native memory is freed once, by Dispose or by
 * the finalizer, after which m_pStyle is null. Each native call is followed by GC.KeepAlive so the
 * finalizer cannot free the style while the call is still running.
 */
using System;
using System.Runtime.InteropServices;
using static Module1;

namespace PDF
{
    /// <summary>
    /// This class represents the rich text style. Every text is either determined by style or unstyled text.
    /// </summary>
    public unsafe class RichTextStyle : IDisposable
    {
        /// <summary>
        /// Starts from a default native style; a null style leaves it at the defaults, otherwise
        /// the other style's settings are copied in.
        /// </summary>
        unsafe public RichTextStyle(RichTextStyle style)
        {
            m_pStyle = CreateNativeStyle();
            if ((object)style != null)
            {
                Error.ThrowIfError(CPdfRichTextStyle_CopyFrom(m_pStyle, style.m_pStyle, false));
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Copies the given native style into a newly allocated one, so this object never owns the
        /// pointer passed in.
        /// </summary>
        unsafe public RichTextStyle(CPdfRichTextStyle* style)
        {
            m_pStyle = CreateNativeStyle();
            Error.ThrowIfError(CPdfRichTextStyle_CopyFrom(m_pStyle, style, false));
            GC.KeepAlive(this);
        }

        unsafe public RichTextStyle()
        {
            m_pStyle = CreateNativeStyle();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Allocates 208 bytes and constructs the style in place; if construction throws,
        /// constructed stays false and the finally block frees the memory before the exception
        /// propagates. A null allocation skips construction and returns null.
        /// </summary>
        private static unsafe CPdfRichTextStyle* CreateNativeStyle()
        {
            CPdfRichTextStyle* memory = (CPdfRichTextStyle*)@new(208);
            CPdfRichTextStyle* style = null;
            bool constructed = false;
            try
            {
                if (memory != null)
                {
                    style = CPdfRichTextStyle_Construct(memory);
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete(memory, 208);
                }
            }
            return style;
        }

        /// <summary>
        /// A null base style is a no-op.
        /// </summary>
        unsafe public void MergeWith(RichTextStyle baseStyle)
        {
            if ((object)baseStyle != null)
            {
                Error.ThrowIfError(CPdfRichTextStyle_MergeWith(m_pStyle, baseStyle.m_pStyle));
            }
            GC.KeepAlive(this);
        }

        public double FontSize
        {
            set
            {
                Error.ThrowIfError(CPdfRichTextStyle_SetFontSize(m_pStyle, value, CPdfRichTextStyle.Unit.Points));
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Only FontStyle.Italic turns italics on; every other value turns it off.
        /// </summary>
        public unsafe FontStyle FontStyle
        {
            set
            {
                if (value == FontStyle.Italic)
                {
                    CPdfRichTextStyle_SetFontStyleItalic(m_pStyle, true);
                }
                else
                {
                    CPdfRichTextStyle_SetFontStyleItalic(m_pStyle, false);
                }
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Given as a percentage, like XfaFontHorizontalScale below; most other lengths here are in
        /// points.
        /// </summary>
        public double FontStretch
        {
            set
            {
                Error.ThrowIfError(CPdfRichTextStyle_SetFontStretch(m_pStyle, value, CPdfRichTextStyle.Unit.Percentage));
                GC.KeepAlive(this);
            }
        }

        public double XfaFontHorizontalScale
        {
            set
            {
                Error.ThrowIfError(CPdfRichTextStyle_SetFontHorizontalScaleXfa(m_pStyle, value, CPdfRichTextStyle.Unit.Percentage));
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Cast by number to the native alignment, so the TextAlign values line up with the native
        /// enum's numbering.
        /// </summary>
        public TextAlign TextAlign
        {
            set
            {
                Error.ThrowIfError(CPdfRichTextStyle_SetTextAlign(m_pStyle, (CPdfRichTextStyle.TAlign)value));
                GC.KeepAlive(this);
            }
        }

        public double LetterSpacing
        {
            set
            {
                Error.ThrowIfError(CPdfRichTextStyle_SetLetterSpacing(m_pStyle, value, CPdfRichTextStyle.Unit.Points));
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Sets the baseline offset in points rather than an alignment keyword.
        /// </summary>
        public double VerticalAlign
        {
            set
            {
                Error.ThrowIfError(CPdfRichTextStyle_SetBaselineOffset(m_pStyle, value, CPdfRichTextStyle.Unit.Points));
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Passed with the automatic unit, unlike the point-based lengths.
        /// </summary>
        public double LineHeight
        {
            set
            {
                Error.ThrowIfError(CPdfRichTextStyle_SetLineHeight_(m_pStyle, value, CPdfRichTextStyle.Unit.Automatic));
                GC.KeepAlive(this);
            }
        }

        public double MarginBottom
        {
            set
            {
                Error.ThrowIfError(CPdfRichTextStyle_SetMarginBottom(m_pStyle, value, CPdfRichTextStyle.Unit.Points));
                GC.KeepAlive(this);
            }
        }

        public double MarginTop
        {
            set
            {
                Error.ThrowIfError(CPdfRichTextStyle_SetMarginTop(m_pStyle, value, CPdfRichTextStyle.Unit.Points));
                GC.KeepAlive(this);
            }
        }

        public double MarginLeft
        {
            set
            {
                Error.ThrowIfError(CPdfRichTextStyle_SetMarginLeft(m_pStyle, value, CPdfRichTextStyle.Unit.Points));
                GC.KeepAlive(this);
            }
        }

        public double MarginRight
        {
            set
            {
                Error.ThrowIfError(CPdfRichTextStyle_SetMarginRight(m_pStyle, value, CPdfRichTextStyle.Unit.Points));
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Frees the native style if Dispose was never called.
        /// </summary>
        ~RichTextStyle()
        {
            Dispose(false);
        }

        /// <summary>
        /// Resets the native style, then frees the 208 bytes it was allocated with; nulling the
        /// field makes a second call do nothing.
        /// </summary>
        private unsafe void DisposeMemoryManaged_m_pStyle()
        {
            CPdfRichTextStyle* obj = m_pStyle;
            if (obj != null)
            {
                CPdfRichTextStyle_Reset(obj);
                delete(obj, 208);
            }
            m_pStyle = null;
        }

        /// <summary>
        /// Equal only when the other object has the same runtime type and wraps the very same
        /// native style, so two separate styles with identical settings are not equal.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override unsafe bool Equals(object other)
        {
            bool result = (other != null ? (other.GetType() == GetType() ?
                (this.m_pStyle == ((RichTextStyle)other).m_pStyle ? true : false) : false) : false);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Two nulls are equal and a null never equals a non-null style; otherwise Equals decides.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public static bool operator==(RichTextStyle l, RichTextStyle r)
        {
            if ((object)l == null)
            {
                return ((object)r != null ? false : true);
            }
            else
            {
                return l.Equals(r);
            }
        }

        public static bool operator!=(RichTextStyle l, RichTextStyle r)
        {
            return !(l == r);
        }

        /// <summary>
        /// The pointer stays owned by this object and is null after Dispose.
        /// </summary>
        unsafe internal CPdfRichTextStyle* PdfStyle()
        {
            return m_pStyle;
        }

        /// http://msdn.microsoft.com/en-us/library/b1yfkh5e%28v=VS.100%29.aspx
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            DisposeMemoryManaged_m_pStyle();
        }

        /// <summary>
        /// Frees the native style now and drops the finalizer, which would otherwise have nothing
        /// left to free.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Native style owned by this object, from construction until Dispose or finalization.
        /// </summary>
        unsafe private CPdfRichTextStyle* m_pStyle;
    }
}
