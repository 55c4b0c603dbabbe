using System;
using System.Text;


namespace PDF
{
    /// <summary>
    /// Provides static methods for performing miscellaneous tasks.
    /// </summary>
    public partial class Utils
    {
        /// <summary>
        /// Parses the fragment of the specified <paramref name="uri"/> as int.
        /// </summary>
        /// <returns>
        /// Successfully parsed integer value or 0 if parsing failed. Cannot
        /// return the parsing result as boolean, as 0 can be considered
        /// valid integer too.
        /// </returns>
        public static int ParseIntFromUriFragment(Uri uri)
        {
            string fragment = uri.Fragment;
            int destPage = 0;
            // Uri.Fragment includes the leading '#', so "#" alone or an empty fragment leaves the
            // result at 0.
            if (fragment != null && fragment.Length > 1
                && fragment[0] == '#')
            {
                // The result is ignored: a failed parse such as "#abc" sets destPage to 0, and
                // "#12" gives 12.
                int.TryParse(fragment.Substring(1), out destPage);
            }
            return destPage;
        }



        /// <summary>
        /// Converts given string into a zero-terminated byte array using the default encoding.
        /// </summary>
        /// <returns>
        /// The converted string.
        /// </returns>
        public static byte[] EncodeStringWithDefaultEncoding(string str)
        {
            System.Text.Encoding encoding = System.Text.Encoding.Default;
            // One extra byte for the terminator; for "abc" in a single-byte default encoding this
            // allocates 4 bytes.
            byte[] bytes = new byte[encoding.GetByteCount(str) + 1];
            // The result depends on the machine's ANSI code page; unmappable characters are
            // replaced by that encoding.
            int length = encoding.GetBytes(str, 0, str.Length, bytes, 0);
            // Writes the terminator at index length, the last slot, so native code can read the
            // array as a C string.
            bytes[length] = 0;
            return bytes;
        }



        /// <summary>
        /// Exports the XFA datasets of the specified <paramref name="document"/>
        /// to the specified <paramref name="path"/>.
        /// </summary>
        public static void ExportXfaDataset(Document document, string path)
        {
            // Each Import and Export pair passes the same packet name, so a file exported here can
            // be imported back through the matching method.
            ExportXFA(document, path, "datasets");
        }



        /// <summary>
        /// Imports the XFA datasets of the specified <paramref name="document"/>
        /// from the specified <paramref name="path"/>.
        /// </summary>
        public static void ImportXfaDataset(Document document, string path)
        {
            ImportXFA(document, path, "datasets");
        }



        /// <summary>
        /// Exports the XFA template of the specified <paramref name="document"/>
        /// to the specified <paramref name="path"/>.
        /// </summary>
        public static void ExportXfaTemplate(Document document, string path)
        {
            ExportXFA(document, path, "template");
        }



        /// <summary>
        /// Imports the XFA template of the specified <paramref name="document"/>
        /// from the specified <paramref name="path"/>.
        /// </summary>
        public static void ImportXfaTemplate(Document document, string path)
        {
            ImportXFA(document, path, "template");
        }



        /// <summary>
        /// Exports the XFA config of the specified <paramref name="document"/>
        /// to the specified <paramref name="path"/>.
        /// </summary>
        public static void ExportXfaConfig(Document document, string path)
        {
            ExportXFA(document, path, "config");
        }



        /// <summary>
        /// Imports the XFA config of the specified <paramref name="document"/>
        /// from the specified <paramref name="path"/>.
        /// </summary>
        public static void ImportXfaConfig(Document document, string path)
        {
            ImportXFA(document, path, "config");
        }



        /// <summary>
        /// Exports the XFA form of the specified <paramref name="document"/>
        /// to the specified <paramref name="path"/>.
        /// </summary>
        public static void ExportXfaAdobeForm(Document document, string path)
        {
            ExportXFA(document, path, "form");
        }



        /// <summary>
        /// Imports the XFA form of the specified <paramref name="document"/>
        /// from the specified <paramref name="path"/>.
        /// </summary>
        public static void ImportXfaAdobeForm(Document document, string path)
        {
            ImportXFA(document, path, "form");
        }



    }
}
