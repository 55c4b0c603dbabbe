// Stand-in for the SDK's native core: the renderer, built on PDFtoImage (PDFium), which renders the page,
// with its annotations, of the document as a save writes it at the asked resolution, hidden optional
// content turned off; the XPS glyph output with the fonts it asks the environment for, and the hidden
// optional content groups of an encoding, built on PDFsharp.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using PdfSharp.Pdf.IO;
using SkiaSharp;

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
        bool turned = Module1.CPdfPage_GetRotation(page) % 180 != 0;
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
    /// Renders the page at the resolution (pixels an inch) into a bitmap of its size: PDFium renders the
    /// document as a save writes it, so unsaved changes show; the hidden groups are put into the /OCGs and
    /// the /D /OFF of the optional content properties of a copy, so they do not show. A document open
    /// read-only (with its user password) cannot be copied for changes: hiding groups in it is unsupported.
    /// </summary>
    internal static unsafe int RenderPage(CPdfPage* page, TextSegmentHandle* hiddenGroups, double horizontalDpi, double verticalDpi, TPdfBitmap** result)
    {
        double width, height;
        int code = NativeMethods._PdfPageSize(page, &width, &height);
        if (code != 0)
            return code;
        RenderedBitmap bitmap = new RenderedBitmap { Width = (int)Math.Round(width * horizontalDpi / 72.0), Height = (int)Math.Round(height * verticalDpi / 72.0) };
        PdfPage pdfPage = Module1.StateOf<PdfPage>(page);
        NativeDocument state = NativeDocument.Of(pdfPage);
        ISet<PDF.ObjectId> hidden = Module1.StateOf<ISet<PDF.ObjectId>>(hiddenGroups);
        if (hidden?.Count > 0 && state.IsReadOnly)
            return -989;
        byte[] bytes = state.IsReadOnly ? state.Source : state.Serialize();
        if (hidden?.Count > 0)
        {
            PdfDocument copy = PdfReader.Open(new MemoryStream(bytes), state.Password, PdfDocumentOpenMode.Modify);
            PdfDictionary properties = Entry(copy.Internals.Catalog, "/OCProperties", new PdfDictionary(copy));
            PdfArray groups = Entry(properties, "/OCGs", new PdfArray(copy));
            PdfArray off = Entry(Entry(properties, "/D", new PdfDictionary(copy)), "/OFF", new PdfArray(copy));
            foreach (var (live, copied) in NativeDocument.PairObjects(state.Pdf, copy))
            {
                if (live.Reference == null || copied.Reference == null || !hidden.Contains(new PDF.ObjectId((uint)live.Reference.ObjectNumber, (uint)live.Reference.GenerationNumber)))
                    continue;
                if (!groups.Elements.Contains(copied.Reference))
                    groups.Elements.Add(copied.Reference);
                off.Elements.Add(copied.Reference);
            }
            var output = new MemoryStream();
            copy.Save(output);
            bytes = output.ToArray();
        }
        using SKBitmap image = PDFtoImage.Conversion.ToImage(bytes, state.PageList.IndexOf(pdfPage), state.Password,
            new PDFtoImage.RenderOptions(Width: bitmap.Width, Height: bitmap.Height, WithAnnotations: true));
        SKColor[] colors = image.Pixels;
        byte* pixels = (byte*)Module1.@new((nuint)colors.Length * 3);
        for (int i = 0; i < colors.Length; i++)
        {
            pixels[i * 3] = colors[i].Red;
            pixels[i * 3 + 1] = colors[i].Green;
            pixels[i * 3 + 2] = colors[i].Blue;
        }
        Module1.Attach(pixels, bitmap);
        *result = (TPdfBitmap*)pixels;
        return 0;
    }

    /// <summary>
    /// The entry of the dictionary, set to the given new one when it has none.
    /// </summary>
    private static T Entry<T>(PdfDictionary dictionary, string key, T created) where T : PdfObject
    {
        if (ActionExecutor.Deref(dictionary.Elements[key]) is T entry)
            return entry;
        dictionary.Elements[key] = created;
        return created;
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
        int rotation = Module1.CPdfPage_GetRotation(page);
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
