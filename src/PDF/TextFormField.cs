using System;
using System.Runtime.InteropServices;
using static Module1;

namespace PDF
{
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
                int result = CPdfTextFormField_GetMaxLength((CPdfTextFormField*)PdfFormField());
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                // The native result of setting the maximum length is not checked.
                CPdfTextFormField_SetMaxLength((CPdfTextFormField*)PdfFormField(), value);
                GC.KeepAlive(this);
            }
        }
        unsafe public TextFormField(CPdfTextFormField* field) : base((CPdfFormField*)field)
        {
        }
    }
}
