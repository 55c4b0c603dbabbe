/*
 * Abstract base for a PDF host environment, adding to Host's UI callbacks the settings a native
 * PDF engine reads: resource folders, an object cache size, a product name, an editor flag and
 * font lookup. The CMap folder comes from Module1. The JavaScript and tessdata folders are built
 * from the directory of the executing assembly. Font lookup passes the descriptor's name, flags
 * and weight to Module1.FindFontUri and turns a match into width, italic and stretch values. Most
 * members are virtual, so subclasses can replace these defaults, and disposal releases the native
 * environment through _FreeEnvironment.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace PDF
{
    public abstract partial class Environment : Host, IDisposable
    {
        /// <summary>
        /// Get the directory that is expected to contain the cmap resources
        /// </summary>
        public virtual string CMapDir
        {
            get
            {
                string retVal = Module1.GetCMapFolderPath();
                GC.KeepAlive(this);
                return retVal;
            }
        }

        /// <summary>
        /// Get the directory that holds the javascript files
        /// </summary>
        public virtual string JavascriptDir
        {
            get
            {
                // Location is the full path of the assembly file.
                string retVal = System.Reflection.Assembly.GetExecutingAssembly().Location;
                // GetDirectoryName strips the file name before the Windows-style subfolder is
                // appended, so C:\App\PDF.dll yields C:\App\Resources\JS\ with a trailing
                // backslash.
                retVal = System.IO.Path.GetDirectoryName(retVal);
                retVal += "\\Resources\\JS\\";
                GC.KeepAlive(this);
                return retVal;
            }
        }

        public virtual string TesseractDir
        {
            get
            {
                string retVal = System.Reflection.Assembly.GetExecutingAssembly().Location;
                retVal = System.IO.Path.GetDirectoryName(retVal);
                // Same construction as JavascriptDir, ending in the tessdata subfolder.
                retVal += "\\Resources\\tessdata\\";
                GC.KeepAlive(this);
                return retVal;
            }
        }

		/// <summary>
        /// Get the size of the xObject cache
        /// </summary>
        public virtual int XObjectCacheSize
        {
            get
            {
                GC.KeepAlive(this);
                // 256 * 1024 * 1024 evaluates to 268,435,456, a constant that does not depend on
                // instance state.
                return 256 * 1024 * 1024;
            }
        }

		/// <summary>
		/// Get the product string
		/// </summary>
		public virtual string ProductName
		{
			get {
				// The base returns null, and subclasses can override it to supply a name.
				return null;
			}
		}

        #region Helper functions

        public bool IsEditor
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool retVal = m_editor;
                return retVal;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                bool val = value;
                m_editor = val;
            }
        }

        /// <summary>
        /// Get a font for the given font descriptor
        /// </summary>
        /// <returns>an absolute URI of the font, or null if no font can be found</returns>
        public virtual Uri GetFont(FontDescriptor descriptor, string cidFontCollection, int fallbackLevel, RichTextStyle style, out int width, out bool italic, out double stretch)
        {
            // 400 is used as the weight whenever the descriptor's FontWeight is null.
            double fontWeight = 400;

            if (descriptor.FontWeight != null)
                fontWeight = (double)descriptor.FontWeight;

            // The weight is truncated to uint, so 700.5 is passed as 700, and Flags goes through
            // int to uint unchanged in bits.
            string uri = Module1.FindFontUri(descriptor.BaseFont, cidFontCollection, (uint)(int)descriptor.Flags, (uint)fontWeight, (ulong)fallbackLevel);
            // Every out parameter must be assigned before returning, so they are zeroed on the
            // no-match path.
            if (uri == null)
            {
                width = 0;
                italic = false;
                stretch = 0;
                GC.KeepAlive(this);
                return null;
            }

            // width receives the font weight rather than a glyph width: a descriptor weight of 700
            // gives width 700.
            width = (int)fontWeight;
            // Bit 6 (value 64) of the PDF font flags is the italic flag, so Flags 0x40 gives
            // italic true and 0x20 gives false.
            int italicbit = ((int)descriptor.Flags >> 6) & 1;
            italic = (italicbit != 0);
            // Every found font reports a stretch of 100.
            stretch = 100;
            GC.KeepAlive(this);
            // The returned string must be an absolute URI, or the Uri constructor throws
            // UriFormatException.
            return new Uri(uri, UriKind.Absolute);
        }

        public void EvaluateScript(Document document, string script)
        {
            // Supplies application/javascript as the script type for the three-argument overload.
            EvaluateScript(document, script, "application/javascript");
        }

        /// <summary>
        /// Empty in the base, so messages are dropped unless a subclass overrides it.
        /// </summary>
        public virtual void Log(LogLevel level, string message)
        {
        }
        #endregion

        #region Host-use functions
        internal unsafe IPdfEnvironment* PdfEnvironment()
        {
            // Reinterprets the stored CPdfEnvironment pointer as IPdfEnvironment* with no null
            // check, so an unset field yields null.
            return (IPdfEnvironment*)m_pEnvironment;
        }
        #endregion

        #region Host-use functions

        private void FreeEnvironment()
        {
            _FreeEnvironment();
        }
        #endregion

        #region Public/private

        private unsafe CPdfEnvironment* m_pEnvironment;
		private unsafe CPdfEventHandler* m_pEventHandler;
        /// <summary>
        /// Backs IsEditor and is false until the setter is called.
        /// </summary>
        private bool m_editor;

        #endregion

        #region IDisposable Members
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches free the native environment, so the disposing flag does not change
            // what is released.
            if (disposing)
            {
                _FreeEnvironment();//Free the unmanaged resources.
            }
            else
            {
                //Free the unmanaged resources.
                _FreeEnvironment();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed after the native free, and KeepAlive keeps the object
            // reachable until both have completed.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        #endregion
    }
}
