using System;

namespace PDF
{
    public partial class Utils
    {
        /// <summary>
        /// Writes the XML of the XFA <paramref name="packet"/> to the file at <paramref name="path"/>.
        /// </summary>
        private static unsafe void ExportXFA(Document document, string path, string packet)
        {
            Error.ThrowIfError(NativeMethods._ExportXFA(document.PdfDocument(), path, packet));
            GC.KeepAlive(document);
        }

        /// <summary>
        /// Replaces the XFA <paramref name="packet"/> by the file at <paramref name="path"/>.
        /// </summary>
        private static unsafe void ImportXFA(Document document, string path, string packet)
        {
            Error.ThrowIfError(NativeMethods._ImportXFA(document.PdfDocument(), path, packet));
            GC.KeepAlive(document);
        }
    }
}
