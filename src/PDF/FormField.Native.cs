using System;

namespace PDF
{
    public partial class FormField
    {
        /// <summary>
        /// Wraps the native field; the field owns one reference of it, which Dispose releases.
        /// </summary>
        unsafe internal FormField(CPdfFormField* field)
        {
            m_pField = field;
        }

        private unsafe void DisposeMemoryManaged_m_pField()
        {
            // The pointer is cleared first, so a second Dispose releases nothing.
            CPdfFormField* field = m_pField;
            m_pField = null;
            Module1.Release(field);
        }
    }
}
