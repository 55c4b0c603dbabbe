using System;
using System.Runtime.InteropServices;
using static Module1;

namespace PDF
{
    /// <summary>
    /// A PDF file may contain links to other files by means of file specifications.
    /// </summary>
    public partial class FileSpecification : IDisposable
    {
        unsafe private CPdfFileSpecification* m_pFS;

        private Nullable<int> mSize;
        private string mModificationTime;
        private string mCreationTime;
        private string mMimeType;

        public static unsafe FileSpecification Create(CPdfDocument* document, CPdfFileSpecification* fileSpecification)
        {
            FileSpecification inst = new FileSpecification();
            // Init's native status is turned into an exception, so a half-initialized instance is
            // never returned.
            Error.ThrowIfError(inst.Init(document, fileSpecification));
            return inst;
        }

        unsafe internal CPdfFileSpecification* PdfFileSpecification()
        {
            return m_pFS;
        }

        public unsafe string Name
        {
            get
            {
                // The native name may be null, in which case the property returns null rather than
                // an empty string.
                if (CPdfFileSpecification_GetName(m_pFS) != null)
                {
                    // The native name is read as a null-terminated UTF-16 string and copied into a
                    // managed string before KeepAlive ends.
                    string result = new string((char*)CPdfFileSpecification_GetName(m_pFS));
                    GC.KeepAlive(this);
                    return result;
                }
                else
                {
                    GC.KeepAlive(this);
                    return null;
                }
            }
        }

        /// <summary>
        /// Size, times and MIME type are cached managed fields, read without touching native
        /// memory.
        /// </summary>
        public Nullable<int> Size
        {
            get { return mSize; }
        }

        public string ModificationTime
        {
            get { return mModificationTime; }
        }

        public string CreationTime
        {
            get { return mCreationTime; }
        }

        public string MimeType
        {
            get { return mMimeType; }
        }

        public unsafe string FileSystem
        {
            get
            {
                if (CPdfFileSpecification_GetFileSystem(m_pFS) != null)
                {
                    // Copied into a managed string while the wrapper is still reachable, so the
                    // native buffer cannot be freed during the copy.
                    string result = new string(CPdfFileSpecification_GetFileSystem(m_pFS));
                    GC.KeepAlive(this);
                    return result;
                }
                else
                {
                    GC.KeepAlive(this);
                    return null;
                }
            }
        }

        ~FileSpecification()
        {
            Dispose(false);
        }

        /// http://msdn.microsoft.com/en-us/library/b1yfkh5e%28v=VS.100%29.aspx
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            DisposeMemoryManaged_m_pFS();
        }

        public void Dispose()
        {
            Dispose(true);
            // The native specification is freed by this point, so the finalizer has nothing left
            // to do.
            GC.SuppressFinalize(this);

            GC.KeepAlive(this);
        }
    }
}
