using System;
using System.Runtime.InteropServices;

namespace PDF
{
    public partial class DocumentEnvironment
    {
        /// <summary>
        /// Creates the environment of the documents of <paramref name="environment"/>, keeping its cached data in
        /// <paramref name="cacheDir"/>.
        /// </summary>
        /// <param name="environment">The environment that creates the documents</param>
        /// <param name="cacheDir">Folder for cached data</param>
        /// <param name="createCacheDir">If set, a missing cache folder is created; otherwise it is an error</param>
        public static unsafe DocumentEnvironment CreateEnvironment(Environment environment, string cacheDir, [MarshalAs(UnmanagedType.U1)] bool createCacheDir)
        {
            if (environment == null)
                throw new ArgumentNullException(nameof(environment));
            CPdfDocumentEnvironment* documentEnvironment;
            Error.ThrowIfError(NativeMethods._CreateDocumentEnvironment((CPdfEnvironment*)environment.PdfEnvironment(), cacheDir, createCacheDir, &documentEnvironment));
            GC.KeepAlive(environment);
            DocumentEnvironment result = new DocumentEnvironment();
            result.mEnvironment = environment;
            result.m_pDocumentEnvironment = documentEnvironment;
            return result;
        }

        private unsafe void _FreeDocumentEnvironment()
        {
            if (m_pDocumentEnvironment != null)
            {
                NativeMethods._ReleaseDocumentEnvironment(m_pDocumentEnvironment);
                m_pDocumentEnvironment = null;
            }
        }
    }
}
