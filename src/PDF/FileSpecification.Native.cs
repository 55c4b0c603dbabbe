using System;
using static Module1;

namespace PDF
{
    public partial class FileSpecification
    {
        /// <summary>
        /// Takes over the reference of the native file specification and reads the size, times and MIME type
        /// of its embedded file.
        /// </summary>
        unsafe internal int Init(CPdfDocument* document, CPdfFileSpecification* fileSpecification)
        {
            m_pFS = fileSpecification;
            return CPdfFileSpecification_GetParams(fileSpecification, out mSize, out mCreationTime, out mModificationTime, out mMimeType);
        }

        private unsafe void DisposeMemoryManaged_m_pFS()
        {
            CPdfFileSpecification* obj = m_pFS;
            m_pFS = null;
            Release(obj);
        }
    }
}
