using System;

namespace PDF
{
    public partial class Form
    {
        /// <summary>
        /// Wraps the native form; the form owns one reference of it, which Dispose releases.
        /// </summary>
        unsafe internal Form(CPdfForm* form)
        {
            m_pForm = form;
        }

        private unsafe void DisposeMemoryManaged_m_pForm()
        {
            // The pointer is cleared first, so a second Dispose releases nothing.
            CPdfForm* form = m_pForm;
            m_pForm = null;
            Module1.Release(form);
        }

        /// <summary>
        /// Adds a field of the kind <typeparamref name="T"/> names (text, button, choice or signature field) to the
        /// form, named <paramref name="name"/> (null: a unique name); when the form has a field of that name and
        /// kind, that field.
        /// </summary>
        public unsafe FormField AddField<T>(string name) where T : FormField
        {
            // The field type (/FT) of T; any other T is a bad argument to the native call.
            string type = typeof(T) == typeof(TextFormField) ? "/Tx" : typeof(T) == typeof(ButtonFormField) ? "/Btn"
                : typeof(T) == typeof(ChoiceFormField) ? "/Ch" : typeof(T) == typeof(SignatureFormField) ? "/Sig" : null;
            CPdfFormField* field;
            Error.ThrowIfError(Module1.CPdfForm_AddField(m_pForm, type, name, &field));
            GC.KeepAlive(this);
            switch (type)
            {
                case "/Tx":
                    return new TextFormField((CPdfTextFormField*)field);
                case "/Btn":
                    return new ButtonFormField((CPdfButtonField*)field);
                case "/Ch":
                    return new ChoiceFormField((CPdfChoiceField*)field);
                default:
                    return new SignatureFormField((CPdfSignatureFormField*)field);
            }
        }
    }
}
