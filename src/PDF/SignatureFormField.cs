/*
 * Wraps a native signature form field as a FormField; its typed pointer is the base class's field
 * pointer cast back.
 */
using System;
using static Module1;

namespace PDF
{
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
}
