using System;

namespace PDF
{
    public partial class NameDictionary
    {
        /// <summary>
        /// Creates the name dictionary of the document; its native observer is a GCHandle slot
        /// holding a weak reference to this dictionary, through which the OnItem* methods are
        /// called.
        /// </summary>
        unsafe internal NameDictionary(CPdfDocument* document)
        {
            m_pDocumemnt = document;
            TupleUnit* observer = Module1.AllocNameDictionaryHandle((TupleUnit*)Module1.@new(8));
            Module1.SetNameDictionaryWeakRef(observer, new WeakReference<NameDictionary>(this));
            m_pObserver = (CPdfNameDictionaryObserver*)observer;
            CPdfNameDictionary* nameDictionary;
            Error.ThrowIfError(NativeMethods._PdfNameDictionary(document, m_pObserver, &nameDictionary));
            m_pNameDictionary = nameDictionary;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Releases the native name dictionary and the observer, each once.
        /// </summary>
        private unsafe void ReleaseUnmanaged()
        {
            if (m_pNameDictionary != null)
            {
                NativeMethods._ReleaseNameDictionary(m_pNameDictionary);
                m_pNameDictionary = null;
            }
            if (m_pObserver != null)
            {
                Module1.FreeNameDictionaryHandle((TupleUnit*)m_pObserver);
                Module1.delete(m_pObserver, 8UL);
                m_pObserver = null;
            }
        }
    }
}
