/*
 * Exposes a button form field's type flags as four boolean properties. Each getter asks
 * CPdfFormField_IsFlag about one mask and reads true only when the result equals that mask. Each
 * setter passes the mask to the inherited SetFlag. The native pointer is the base class's form
 * field pointer, viewed as a button field.
 */
using System;
using System.Runtime.InteropServices;
using static Module1;

namespace PDF
{
    /// <summary>
    /// Button field.
    /// </summary>
    public class ButtonFormField : FormField
    {
        /// <summary>
        /// These are single-bit masks: 16384 = 1 &lt;&lt; 14, 32768 = 1 &lt;&lt; 15, 65536 = 1
        /// &lt;&lt; 16 and 33554432 = 1 &lt;&lt; 25. Each property therefore touches one bit of the
        /// field flags, and no two properties share a bit.
        /// </summary>
        private const int NoToggleToOffFlag = 16384;
        private const int RadioFlag = 32768;
        private const int PushFlag = 65536;
        private const int RadiosInUnisonFlag = 33554432;

        unsafe public ButtonFormField(CPdfButtonField* field) : base((CPdfFormField*)field)
        {
        }

        unsafe public CPdfButtonField* PdfButtonField()
        {
            // Returns the same pointer the constructor passed to the base class, cast back to the
            // button type.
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
                // The result is compared with the mask itself, so any other return value,
                // including a nonzero one, reads as false.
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
}
