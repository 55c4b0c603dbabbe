using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using std;
using static Module1;

namespace std {

/// <summary>
/// Matches the 16-byte native layout of std::exception_ptr; the size must not change or native code
/// will read past the struct.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct exception_ptr
{
    private long data;

    [SpecialName]
    public static unsafe void Destroy(exception_ptr* exceptionPtr)
    {
        // Releases the native exception reference held in these 16 bytes; the struct itself is not
        // freed.
        __ExceptionPtrDestroy((void*)exceptionPtr);
    }
}
}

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
            // The action's native pointer is passed to the sequence, so the action wrapper must
            // stay undisposed while the sequence uses it.
            Error.ThrowIfError(CPdfActionSequence_AddAction(m_pActionSequence, action.PdfAction, false));
            GC.KeepAlive(this);
        }

        public unsafe void InsertAction(int index, Action action)
        {
            // A negative index is sign-extended by the cast to UInt64, so -1 becomes
            // 18446744073709551615 rather than failing here.
            Error.ThrowIfError(CPdfActionSequence_InsertAction(m_pActionSequence, (UInt64)index, action.PdfAction));
            GC.KeepAlive(this);
        }

        public unsafe void RemoveAction(int index)
        {
            // Unlike add and insert, the native result is not checked, so an out-of-range index
            // raises no exception here.
            CPdfActionSequence_RemoveAction(m_pActionSequence, (UInt64)index);
            GC.KeepAlive(this);
        }

        private Document mDocument;

        private unsafe CPdfActionSequence* m_pActionSequence;

        private unsafe void DisposeMemoryManaged_m_pActionSequence()
        {
            // The pointer is copied and the field cleared afterwards, so a second Dispose finds
            // null and frees nothing twice.
            CPdfActionSequence* obj = m_pActionSequence;
            if (obj != null)
            {
                // The native object is reset before its 24 bytes are freed; the size must match
                // the native allocation.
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

    /// <summary>
    /// This class represents the rich text style. Every text is either determined by style or unstyled text.
    /// </summary>
    public unsafe class RichTextStyle : IDisposable
    {
        unsafe public RichTextStyle(RichTextStyle style)
        {
            // The native style is allocated before copying, so a null source still yields a fresh
            // default style.
            m_pStyle = CreateNativeStyle();
            if ((object)style != null)
            {
                // If the copy fails the exception leaves the new native style to be freed by the
                // finalizer.
                Error.ThrowIfError(CPdfRichTextStyle_CopyFrom(m_pStyle, style.m_pStyle, false));
            }
            GC.KeepAlive(this);
        }

        unsafe public RichTextStyle(CPdfRichTextStyle* style)
        {
            m_pStyle = CreateNativeStyle();
            // Unlike the managed overload, a null native pointer is passed straight to the copy
            // with no check.
            Error.ThrowIfError(CPdfRichTextStyle_CopyFrom(m_pStyle, style, false));
            GC.KeepAlive(this);
        }

        unsafe public RichTextStyle()
        {
            m_pStyle = CreateNativeStyle();
            GC.KeepAlive(this);
        }

        private static unsafe CPdfRichTextStyle* CreateNativeStyle()
        {
            // Allocates 208 bytes, which must match the size freed in
            // DisposeMemoryManaged_m_pStyle.
            CPdfRichTextStyle* memory = (CPdfRichTextStyle*)@new(208);
            CPdfRichTextStyle* style = null;
            bool constructed = false;
            try
            {
                // If allocation returns null, construction is skipped and the method returns null.
                if (memory != null)
                {
                    style = CPdfRichTextStyle_Construct(memory);
                }
                constructed = true;
            }
            finally
            {
                // Frees the raw memory only when the constructor threw, so a partly built style
                // does not leak.
                if (!constructed)
                {
                    delete(memory, 208);
                }
            }
            return style;
        }

        unsafe public void MergeWith(RichTextStyle baseStyle)
        {
            // A null base style leaves this style unchanged.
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
                // Font size is always taken in points.
                Error.ThrowIfError(CPdfRichTextStyle_SetFontSize(m_pStyle, value, CPdfRichTextStyle.Unit.Points));
                GC.KeepAlive(this);
            }
        }

        public unsafe FontStyle FontStyle
        {
            set
            {
                // Any value other than Italic turns italics off, so no other font style is kept
                // apart.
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

        public double FontStretch
        {
            set
            {
                // Stretch is taken as a percentage, so 100 means no stretch.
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

        public double VerticalAlign
        {
            set
            {
                // Despite the name, the value sets the baseline offset in points.
                Error.ThrowIfError(CPdfRichTextStyle_SetBaselineOffset(m_pStyle, value, CPdfRichTextStyle.Unit.Points));
                GC.KeepAlive(this);
            }
        }

        public double LineHeight
        {
            set
            {
                // The unit is Automatic, so the native side decides how the number is read.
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

        ~RichTextStyle()
        {
            Dispose(false);
        }

        private unsafe void DisposeMemoryManaged_m_pStyle()
        {
            CPdfRichTextStyle* obj = m_pStyle;
            if (obj != null)
            {
                // Reset runs before delete so the native style releases its own contents first;
                // the field is then nulled so Dispose is idempotent.
                CPdfRichTextStyle_Reset(obj);
                delete(obj, 208);
            }
            m_pStyle = null;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override unsafe bool Equals(object other)
        {
            // Two styles are equal only when they wrap the same native pointer; two separate
            // styles with identical settings are not equal.
            bool result = (other != null ? (other.GetType() == GetType() ?
                (this.m_pStyle == ((RichTextStyle)other).m_pStyle ? true : false) : false) : false);
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public static bool operator==(RichTextStyle l, RichTextStyle r)
        {
            // Casting to object avoids recursing into this operator when testing for null.
            if ((object)l == null)
            {
                // Two nulls are equal; null against a style is not.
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

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);

            GC.KeepAlive(this);
        }

        unsafe private CPdfRichTextStyle* m_pStyle;
    }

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
        /// The mask selects which bits change and the value gives their new state, so passing 0
        /// clears exactly the bits in flag.
        /// </summary>
        protected unsafe void SetFlag(int flag, [MarshalAs(UnmanagedType.U1)]bool value)
        {
            int iRes;
            if (value == true)
            {
                // Setting passes the flag as both mask and value, turning those bits on.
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
                // Bit 1 is the read-only flag, and the getter is true only when that bit is set.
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
                // Bit 2 is the required flag.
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
                // The style pointer is handed over without copying, so the style should outlive
                // any use by the field; a null value throws before the call.
                CPdfFormField_SetStyle(PdfFormField(), value.PdfStyle());
                GC.KeepAlive(this);
            }
        }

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
            return AddField<T>((string)null);
        }

        /// <summary>
        /// Removes a form field from the form.
        /// </summary>
        unsafe public void RemoveField(FormField field)
        {
            // A null field throws before any native call.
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
                // The native result is returned directly; an empty form has no fields.
                bool result = CPdfForm_GetIsEmpty(m_pForm);
                GC.KeepAlive(this);
                return result;
            }
        }

        unsafe private CPdfForm* m_pForm;
    }

	/// <summary>
	///  Text field definition.
	/// </summary>
    public class TextFormField : FormField
    {
        /// <summary>
        /// Flag masks are single bits: 4096 is bit 13, 8192 bit 14, 8388608 bit 24, 16777216 bit
        /// 25, 33554432 bit 26.
        /// </summary>
        private const int IsMultilineFlag = 4096;
        private const int IsPasswordFlag = 8192;
        private const int DoNotScrollFlag = 8388608;
        private const int IsCombFlag = 16777216;
        private const int IsRichTextFlag = 33554432;

        unsafe public CPdfTextFormField* PdfTextFormField()
        {
            // The cast assumes the native field is a text field, which the constructor's parameter
            // type ensures.
            return (CPdfTextFormField*)PdfFormField();
        }

        /// Whether or not this field can contain multiple lines of text.
        unsafe public bool IsMultiline
        { 
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Comparing the masked result with the full flag makes the getter true only when
                // the bit is set.
                bool result = (CPdfFormField_IsFlag(PdfFormField(), IsMultilineFlag) == IsMultilineFlag) ? true : false;
                GC.KeepAlive(this);
                return result;
            }
            [param:MarshalAs(UnmanagedType.U1)]
            set
            {
                SetFlag(IsMultilineFlag, value);
            }
        }

        /// Whether or not this field is a password field.
        unsafe public bool IsPassword
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = (CPdfFormField_IsFlag(PdfFormField(), IsPasswordFlag) == IsPasswordFlag) ? true : false;
                GC.KeepAlive(this);
                return result;
            }
            [param:MarshalAs(UnmanagedType.U1)]
            set
            {
                SetFlag(IsPasswordFlag, value);
            }
        }

        /// Whether or not this Text field is a comb field (Textfield is of fixed width and text will be divided so that each
        /// character appears in its own box within the field).
        unsafe public bool IsComb
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = (CPdfFormField_IsFlag(PdfFormField(), IsCombFlag) == IsCombFlag) ? true : false;
                GC.KeepAlive(this);
                return result;
            }
            [param:MarshalAs(UnmanagedType.U1)]
            set
            {
                SetFlag(IsCombFlag, value);
            }
        }

        /// Whether or not this Text field supports rich text.
        unsafe public bool IsRichText
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = (CPdfFormField_IsFlag(PdfFormField(), IsRichTextFlag) == IsRichTextFlag) ? true : false;
                GC.KeepAlive(this);
                return result;
            }
            [param:MarshalAs(UnmanagedType.U1)]
            set
            {
                SetFlag(IsRichTextFlag, value);
            }
        }

        /// Whether or not to scroll the text inside the Textfield when necessary.
        unsafe public bool DoNotScroll
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = (CPdfFormField_IsFlag(PdfFormField(), DoNotScrollFlag) == DoNotScrollFlag) ? true : false;
                GC.KeepAlive(this);
                return result;
            }
            [param:MarshalAs(UnmanagedType.U1)]
            set
            {
                SetFlag(DoNotScrollFlag, value);
            }
        }

        /// Maximal number of characters.
        unsafe public int MaxLength
        {
            get
            {
                int result = CPdfTextFormField_GetMaxLenght((CPdfTextFormField*)PdfFormField());
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                // The native result of setting the maximum length is not checked.
                CPdfTextFormField_SetMaxLenght((CPdfTextFormField*)PdfFormField(), value);
                GC.KeepAlive(this);
            }
        }
        unsafe public TextFormField(CPdfTextFormField* field) : base((CPdfFormField*)field)
        {
        }
    }

    /// <summary>
    /// Button field.
    /// </summary>
    public class ButtonFormField : FormField
    {
        private const int NoToggleToOffFlag = 16384;
        private const int RadioFlag = 32768;
        private const int PushFlag = 65536;
        /// <summary>
        /// This mask equals IsRichTextFlag on text fields; the same bit carries a different meaning
        /// for each field type.
        /// </summary>
        private const int RadiosInUnisonFlag = 33554432;

        unsafe public ButtonFormField(CPdfButtonField* field) : base((CPdfFormField*)field)
        {
        }

        unsafe public CPdfButtonField* PdfButtonField()
        {
            return (CPdfButtonField*)PdfFormField();
        }

        /// <summary>
        /// Button = radio = kbRadio
        /// </summary>
        unsafe public bool IsRadioButton
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = (CPdfFormField_IsFlag(PdfFormField(), RadioFlag) == RadioFlag) ? true : false;
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                SetFlag(RadioFlag, value);
            }
        }

        /// <summary>
        /// Button = push = kbPush
        /// </summary>
        unsafe public bool IsPushButton
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = (CPdfFormField_IsFlag(PdfFormField(), PushFlag) == PushFlag) ? true : false;
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {

                SetFlag(PushFlag, value);
            }
        }

        unsafe public bool IsNoToggleToOff
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = (CPdfFormField_IsFlag(PdfFormField(), NoToggleToOffFlag) == NoToggleToOffFlag) ? true : false;
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                SetFlag(NoToggleToOffFlag, value);
            }
        }

        unsafe public bool IsRadiosInUnison
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = (CPdfFormField_IsFlag(PdfFormField(), RadiosInUnisonFlag) == RadiosInUnisonFlag) ? true : false;
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                SetFlag(RadiosInUnisonFlag, value);
            }
        }
    }

    /// <summary>
    /// Choice field.
    /// </summary>
    public class ChoiceFormField : FormField
    {
        private const int ComboFlag = 131072;
        /// <summary>
        /// 393216 combines 131072 and 262144, so IsEditable is true only when the combo bit and the
        /// edit bit are both set.
        /// </summary>
        private const int EditableFlag = 393216;
        private const int MultiSelectFlag = 2097152;
        private const int CommitOnSelChangeFlag = 67108864;

        unsafe public ChoiceFormField(CPdfChoiceField* field) : base((CPdfFormField*)field)
        {
        }

        unsafe public CPdfChoiceField* PdfChoiceField()
        {
            return (CPdfChoiceField*)PdfFormField();
        }

        /// <summary>
        /// Is this a combo box (list box is default)?
        /// </summary>
        unsafe public bool IsCombo
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = (CPdfFormField_IsFlag(PdfFormField(), ComboFlag) == ComboFlag) ? true : false;
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Is this field editable?
        /// </summary>
        unsafe public bool IsEditable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = (CPdfFormField_IsFlag(PdfFormField(), EditableFlag) == EditableFlag) ? true : false;
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Set if more than one choice may be selected. (read only)
        /// </summary>
        unsafe public bool IsMultiSelect
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = (CPdfFormField_IsFlag(PdfFormField(), MultiSelectFlag) == MultiSelectFlag) ? true : false;
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Set if value must be committed at selection change. (read only)
        /// </summary>
        unsafe public bool CommitOnSelectionChange
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = (CPdfFormField_IsFlag(PdfFormField(), CommitOnSelChangeFlag) == CommitOnSelChangeFlag) ? true : false;
                GC.KeepAlive(this);
                return result;
            }
        }
    }

    /// <summary>
    /// Represents a signature form field.
    /// </summary>
    public class SignatureFormField : FormField
    {
        unsafe internal CPdfSignatureFormField* PdfSignatureFormField()
        {
            return (CPdfSignatureFormField*)PdfFormField();
        }
        unsafe public SignatureFormField(CPdfSignatureFormField* field) : base((CPdfFormField*)field)
        {
        }
    }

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
            // Annotations are equal only when they wrap the same native pointer and have the same
            // runtime type.
            bool result = (other != null ? (other.GetType() == GetType() ?
                (this.m_pAnnotation == ((Annotation)other).m_pAnnotation ? true : false) : false) : false);
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public static bool operator ==(Annotation l, Annotation r)
        {
            if ((object)l == null)
            {
                // Two nulls compare equal, and null against an instance does not.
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
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                CPdfAnnotation_Lock(m_pAnnotation, value);
                GC.KeepAlive(this);
            }
        }

        unsafe public void Reload(Page page)
        {
            CPdfPage* pageValue = null;
            // A null page passes a null native page, and the repair runs without one.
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
                // The native flags are cast straight to the enum, so bits with no named member are
                // kept.
                AnnotationFlags result = (AnnotationFlags)GetAnnotationFlags(m_pAnnotation);
                GC.KeepAlive(this);
                return result;
            } 
            set 
            { 
                // Flags are passed as an unsigned 32-bit value, with no check of the result.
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

        unsafe public byte StrokeOpacity
        {
            set 
            {
                // Opacity is a byte, so the values run from 0 to 255.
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
		/// Owned native annotation; it is cleared by DisposeMemoryManaged_m_pAnnotation and becomes
		/// invalid after Dispose.
		/// </summary>
		unsafe protected CPdfAnnotation* m_pAnnotation = null;
    }

}
