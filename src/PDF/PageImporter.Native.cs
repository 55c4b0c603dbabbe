using System;

namespace PDF
{
    public partial class PageImporter
    {
        /// <summary>
        /// Creates an importer of pages of <paramref name="srcDocument"/> into <paramref name="dstDocument"/>.
        /// </summary>
        public unsafe PageImporter(Document srcDocument, Document dstDocument)
        {
            mSrcDocument = srcDocument;
            mDstDocument = dstDocument;
            CPdfPageImporter* importer;
            Error.ThrowIfError(NativeMethods._PdfPageImporter(srcDocument.PdfDocument(), dstDocument.PdfDocument(), &importer));
            m_pPageImporter = importer;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Imports <paramref name="count"/> pages of the source from <paramref name="sourcePage"/> on into the
        /// destination, before its page <paramref name="position"/>.
        /// </summary>
        public unsafe void Import(int sourcePage, int count, int position)
        {
            Error.ThrowIfError(NativeMethods._ImportPages(m_pPageImporter, sourcePage, count, position));
            GC.KeepAlive(this);
        }

        private unsafe void ReleaseNative()
        {
            if (m_pPageImporter != null)
            {
                NativeMethods._ReleasePageImporter(m_pPageImporter);
                m_pPageImporter = null;
            }
        }
    }
}
