using System;
using System.Runtime.InteropServices;
using static Module1;

namespace PDF
{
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
}
