// Stand-in for the SDK's native core: the renderer (a white bitmap of the page's size at the asked
// resolution), the XPS glyph output with the fonts it asks the environment for, and the hidden optional
// content groups of an encoding, built on PDFsharp.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;

/// <summary>
/// A rendered bitmap: its native memory is the pixels, 3 bytes (RGB) a pixel, row after row.
/// </summary>
internal sealed class RenderedBitmap
{
    public int Width;
    public int Height;
}

internal static partial class NativeMethods
{
    /// <summary>
    /// The page's size in points as it shows (its media box, turned by its rotation).
    /// </summary>
    internal static unsafe int _PdfPageSize(CPdfPage* page, double* width, double* height)
    {
        PdfPage pdfPage = Module1.StateOf<PdfPage>(page);
        if (pdfPage == null)
            return -999;
        bool turned = Module1.ipp(page) % 180 != 0;
        *width = turned ? pdfPage.MediaBox.Height : pdfPage.MediaBox.Width;
        *height = turned ? pdfPage.MediaBox.Width : pdfPage.MediaBox.Height;
        return 0;
    }

    internal static unsafe int _BitmapWidth(TPdfBitmap* bitmap) => Module1.StateOf<RenderedBitmap>(bitmap).Width;

    internal static unsafe int _BitmapHeight(TPdfBitmap* bitmap) => Module1.StateOf<RenderedBitmap>(bitmap).Height;

    internal static unsafe IntPtr _BitmapPixels(TPdfBitmap* bitmap) => (IntPtr)bitmap;

    internal static unsafe void _ReleaseBitmap(TPdfBitmap* bitmap)
    {
        Module1.Release(bitmap);
    }
}

internal static partial class NativeModule
{
    /// <summary>
    /// Renders the page at the resolution (pixels an inch) into a white bitmap of its size.
    /// </summary>
    internal static unsafe int RenderPage(CPdfPage* page, TextSegmentHandle* hiddenGroups, double horizontalDpi, double verticalDpi, TPdfBitmap** result)
    {
        double width, height;
        int code = NativeMethods._PdfPageSize(page, &width, &height);
        if (code != 0)
            return code;
        RenderedBitmap bitmap = new RenderedBitmap { Width = (int)Math.Round(width * horizontalDpi / 72.0), Height = (int)Math.Round(height * verticalDpi / 72.0) };
        nuint size = (nuint)bitmap.Width * (nuint)bitmap.Height * 3;
        void* pixels = Module1.@new(size);
        NativeMemory.Fill(pixels, size, 0xFF);
        Module1.Attach(pixels, bitmap);
        *result = (TPdfBitmap*)pixels;
        return 0;
    }

    /// <summary>
    /// Whether the optional content dictionary is one of the hidden groups (a set of object ids).
    /// </summary>
    internal static unsafe bool IsOptionalContentHidden(CPdfDocumentBase* document, TextSegmentHandle* hiddenGroups, CPdfObject* oc)
    {
        PdfDictionary dictionary = Module1.StateOf<PdfDictionary>(oc);
        ISet<PDF.ObjectId> hidden = Module1.StateOf<ISet<PDF.ObjectId>>(hiddenGroups);
        return dictionary?.Reference != null && hidden != null
            && hidden.Contains(new PDF.ObjectId((uint)dictionary.Reference.ObjectNumber, (uint)dictionary.Reference.GenerationNumber));
    }

    /// <summary>
    /// Writes a Glyphs element for each string that the page content shows outside hidden optional content
    /// (marked content /OC), at its text position (Td, TD, Tm) in XPS units scaled and moved by (x, y), with the
    /// font file that the environment gives for its font.
    /// </summary>
    internal static unsafe int EncodeGlyphs(CPdfPage* page, TextSegmentHandle* hiddenGroups, XmlWriter writer, double scale, double x, double y)
    {
        PdfPage pdfPage = Module1.StateOf<PdfPage>(page);
        if (pdfPage == null)
            return -999;
        PdfDictionary fonts = pdfPage.Resources.Elements.GetDictionary("/Font");
        PdfDictionary properties = pdfPage.Resources.Elements.GetDictionary("/Properties");
        Dictionary<string, Uri> uris = (fonts?.Elements.Keys ?? System.Array.Empty<string>())
            .ToDictionary(name => name, name => FontUri(NativeDocument.Of(pdfPage).Host, fonts.Elements.GetDictionary(name)));
        double unit = scale * 96.0 / 72.0, size = 0, lineX = 0, lineY = 0;
        PdfRectangle box = pdfPage.MediaBox;
        int rotation = Module1.ipp(page);
        string font = null;
        Stack<bool> hidden = new Stack<bool>();
        foreach (COperator op in ContentReader.ReadContent(pdfPage).OfType<COperator>())
        {
            bool inHidden = hidden.Count > 0 && hidden.Peek();
            switch (op.OpCode.Name)
            {
                case "BDC":
                case "BMC":
                    hidden.Push(inHidden || op.Operands.Count == 2 && op.Operands[0] is CName { Name: "/OC" } && op.Operands[1] is CName group
                        && IsHidden(hiddenGroups, properties?.Elements.GetDictionary(group.Name)));
                    break;
                case "EMC":
                    if (hidden.Count > 0)
                        hidden.Pop();
                    break;
                case "Tf":
                    font = (op.Operands[0] as CName)?.Name;
                    size = Number(op.Operands[1]);
                    break;
                case "BT":
                    lineX = lineY = 0;
                    break;
                case "Td":
                case "TD":
                    lineX += Number(op.Operands[0]);
                    lineY += Number(op.Operands[1]);
                    break;
                case "Tm":
                    lineX = Number(op.Operands[4]);
                    lineY = Number(op.Operands[5]);
                    break;
                case "Tj":
                case "TJ":
                case "'":
                case "\"":
                    if (inHidden || font == null)
                        break;
                    writer.WriteStartElement("Glyphs");
                    writer.WriteAttributeString("Fill", "#FF000000");
                    if (uris.TryGetValue(font, out Uri uri) && uri != null)
                        writer.WriteAttributeString("FontUri", uri.AbsoluteUri);
                    writer.WriteAttributeString("FontRenderingEmSize", (size * unit).ToString(CultureInfo.InvariantCulture));
                    // From the media box, bottom up, to the page as it shows, top down.
                    double u = lineX - box.X1, v = lineY - box.Y1;
                    (double left, double top) = rotation switch { 90 => (v, u), 180 => (box.Width - u, v), 270 => (box.Height - v, box.Width - u), _ => (u, box.Height - v) };
                    writer.WriteAttributeString("OriginX", (x + left * unit).ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("OriginY", (y + top * unit).ToString(CultureInfo.InvariantCulture));
                    bool twoByte = fonts?.Elements.GetDictionary(font)?.Elements.GetName("/Subtype") == "/Type0";
                    writer.WriteAttributeString("UnicodeString", PageTextState.Shown(op.Operands[^1], twoByte));
                    writer.WriteEndElement();
                    break;
            }
        }
        return 0;
    }

    private static double Number(CObject value) => value is CInteger integer ? integer.Value : value is CReal real ? real.Value : 0;

    private static unsafe bool IsHidden(TextSegmentHandle* hiddenGroups, PdfDictionary oc)
    {
        CPdfObject* native = Module1.NativeOf<CPdfObject>(oc);
        bool hidden = IsOptionalContentHidden(null, hiddenGroups, native);
        Module1.Release(native);
        return hidden;
    }

    private static readonly string[] Stretches = { "/UltraCondensed", "/ExtraCondensed", "/Condensed", "/SemiCondensed", "/Normal", "/SemiExpanded", "/Expanded", "/ExtraExpanded", "/UltraExpanded" };
    private static readonly double[] StretchPercents = { 50, 62.5, 75, 87.5, 100, 112.5, 125, 150, 200 };

    /// <summary>
    /// Asks the environment for the file of a font resource, loosening the match once when it has none.
    /// </summary>
    internal static Uri FontUri(PDF.Environment environment, PdfDictionary font)
    {
        if (environment == null || font == null)
            return null;
        PdfDictionary cidFont = font.Elements.GetArray("/DescendantFonts")?.Elements.GetDictionary(0) ?? font;
        PdfDictionary descriptor = cidFont.Elements.GetDictionary("/FontDescriptor") ?? new PdfDictionary();
        PdfDictionary system = cidFont.Elements.GetDictionary("/CIDSystemInfo");
        string collection = system == null ? null : system.Elements.GetString("/Registry") + "-" + system.Elements.GetString("/Ordering");
        string name = descriptor.Elements.GetName("/FontName");
        int stretch = System.Array.IndexOf(Stretches, descriptor.Elements.GetName("/FontStretch"));
        PDF.FontDescriptor fontDescriptor = new PDF.FontDescriptor((name.Length > 0 ? name : font.Elements.GetName("/BaseFont")).TrimStart('/'),
            descriptor.Elements.ContainsKey("/FontWeight") ? descriptor.Elements.GetReal("/FontWeight") : null,
            (PDF.FontDescriptorFlags)descriptor.Elements.GetInteger("/Flags"),
            descriptor.Elements.ContainsKey("/FontFamily") ? descriptor.Elements.GetString("/FontFamily") : null,
            stretch < 0 ? null : StretchPercents[stretch]);
        for (int level = 0; level < 2; level++)
        {
            Uri uri = environment.GetFont(fontDescriptor, collection, level, null, out int width, out bool italic, out double fontStretch);
            if (uri != null)
                return uri;
        }
        return null;
    }
}
