// Stand-in for the SDK's native core: raw updates of indirect objects, the XFA packets of the form,
// and the page importer, built on PDFsharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

/// <summary>
/// The state of a native page importer: the source and the destination.
/// </summary>
internal sealed class NativePageImporter
{
    public NativeDocument Destination;
    public NativeDocument Source;
}

internal static partial class NativeMethods
{
    internal static unsafe int _PdfAddObject(CPdfDocument* document, CPdfDictionary* dictionary, byte* data, ulong length, bool compress, uint* number, uint* generation)
    {
        int code = NativeDocument.Check(document, out NativeDocument state);
        PdfDictionary source = Module1.StateOf<PdfDictionary>(dictionary);
        if (code != 0 || source == null)
            return code != 0 ? code : -996;
        code = state.Change();
        if (code != 0)
            return code;
        var target = new PdfDictionary(state.Pdf);
        state.Pdf.Internals.AddObject(target);
        *number = (uint)target.Reference.ObjectNumber;
        *generation = (uint)target.Reference.GenerationNumber;
        return WriteObject(state, target, source, data, length, compress);
    }

    internal static unsafe int _PdfSetObject(CPdfDocument* document, uint number, uint generation, CPdfDictionary* dictionary, byte* data, ulong length, bool compress)
    {
        int code = NativeDocument.Check(document, out NativeDocument state);
        PdfDictionary source = Module1.StateOf<PdfDictionary>(dictionary);
        if (code != 0 || source == null)
            return code != 0 ? code : -996;
        if (number == 0 || !(state.Pdf.Internals.GetObject(new PdfObjectID((int)number, (int)generation)) is PdfDictionary target))
            return -999;
        code = state.Change();
        if (code != 0)
            return code;
        target.Elements.Clear();
        target.Stream = null;
        return WriteObject(state, target, source, data, length, compress);
    }

    /// <summary>
    /// Gives the object the dictionary's entries and the data as its stream (Flate-compressed on
    /// request), then tells the document's observers.
    /// </summary>
    private static unsafe int WriteObject(NativeDocument state, PdfDictionary target, PdfDictionary source, byte* data, ulong length, bool compress)
    {
        foreach (KeyValuePair<string, PdfItem> entry in source.Elements)
            target.Elements[entry.Key] = Bind(entry.Value, state.Pdf);
        target.CreateStream(new ReadOnlySpan<byte>(data, (int)length).ToArray());
        if (compress)
            target.Stream.Zip();
        state.ObjectsChanged();
        return 0;
    }

    /// <summary>
    /// A value of a Dictionary wrapper as an item of the document: references ("n g R") point to
    /// the document's objects, direct arrays and dictionaries are copied.
    /// </summary>
    private static PdfItem Bind(PdfItem item, PdfDocument pdf)
    {
        Match reference = item is PdfLiteral literal ? Regex.Match(literal.Value, @"^(\d+) (\d+) R$") : null;
        if (reference != null && reference.Success)
            return pdf.Internals.GetObject(new PdfObjectID(int.Parse(reference.Groups[1].Value), int.Parse(reference.Groups[2].Value)))?.Reference ?? item;
        if (item is PdfSharp.Pdf.Advanced.PdfReference other && other.Document != pdf)
            return pdf.Internals.GetObject(other.ObjectID)?.Reference ?? item;
        if (item is PdfArray array && array.Reference == null)
        {
            var copy = new PdfArray(pdf);
            foreach (PdfItem element in array.Elements)
                copy.Elements.Add(Bind(element, pdf));
            return copy;
        }
        if (item is PdfDictionary dictionary && dictionary.Reference == null)
        {
            var copy = new PdfDictionary(pdf);
            foreach (KeyValuePair<string, PdfItem> entry in dictionary.Elements)
                copy.Elements[entry.Key] = Bind(entry.Value, pdf);
            return copy;
        }
        return item;
    }

    /// <summary>
    /// The stream of an XFA packet of /AcroForm /XFA, an array of packet names and streams.
    /// </summary>
    private static unsafe PdfDictionary XfaPacket(CPdfDocument* document, string packet)
    {
        if (NativeDocument.Check(document, out NativeDocument state) != 0)
            return null;
        PdfArray xfa = state.Pdf.Internals.Catalog.Elements.GetDictionary("/AcroForm")?.Elements.GetArray("/XFA");
        for (int i = 0; xfa != null && i + 1 < xfa.Elements.Count; i += 2)
        {
            if ((NativeDocument.Deref(xfa.Elements[i]) as PdfString)?.Value == packet)
                return NativeDocument.Deref(xfa.Elements[i + 1]) as PdfDictionary;
        }
        return null;
    }

    internal static unsafe int _ExportXFA(CPdfDocument* document, string path, string packet)
    {
        PdfDictionary stream = XfaPacket(document, packet);
        if (stream?.Stream == null)
            return -999;
        try
        {
            File.WriteAllBytes(path, stream.Stream.UnfilteredValue);
            return 0;
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
        {
            return -997;
        }
    }

    internal static unsafe int _ImportXFA(CPdfDocument* document, string path, string packet)
    {
        PdfDictionary stream = XfaPacket(document, packet);
        if (stream?.Stream == null)
            return -999;
        try
        {
            byte[] xml = File.ReadAllBytes(path);
            int code = NativeDocument.Of(document).Change();
            if (code != 0)
                return code;
            stream.Elements.Remove("/Filter");
            stream.Elements.Remove("/DecodeParms");
            stream.Stream.Value = xml;
            return 0;
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
        {
            return -997;
        }
    }

    internal static unsafe int _PdfPageImporter(CPdfDocument* source, CPdfDocument* destination, CPdfPageImporter** result)
    {
        int code = NativeDocument.Check(source, out NativeDocument from);
        if (code == 0)
            code = NativeDocument.Check(destination, out _);
        if (code != 0)
            return code;
        *result = Module1.NativeOf<CPdfPageImporter>(new NativePageImporter { Destination = NativeDocument.Of(destination), Source = from });
        return 0;
    }

    /// <summary>
    /// Copies the pages, as the source has them now, into the destination as inserted pages are (the
    /// label range before them covers them, the observer is told). PDFsharp imports pages only from a
    /// document opened for import, so the source is read again from its current state (from its file
    /// when it cannot be changed).
    /// </summary>
    internal static unsafe int _ImportPages(CPdfPageImporter* importer, int sourcePage, int count, int position)
    {
        NativePageImporter state = Module1.StateOf<NativePageImporter>(importer);
        if (state == null)
            return -999;
        PdfDocument destination = state.Destination.Pdf;
        if (sourcePage < 0 || count < 1 || sourcePage + count > state.Source.Pdf.PageCount || position < 0 || position > destination.PageCount)
            return -996;
        int code = state.Destination.Change();
        if (code != 0)
            return code;
        byte[] bytes = state.Source.IsReadOnly ? state.Source.Source : state.Source.Serialize();
        PdfDocument source = PdfReader.Open(new MemoryStream(bytes), state.Source.Password, PdfDocumentOpenMode.Import);
        for (int i = 0; i < count; i++)
            destination.Pages.Insert(position + i, source.Pages[sourcePage + i]);
        PagesInserted(state.Destination, position, count, true);
        return 0;
    }

    internal static unsafe void _ReleasePageImporter(CPdfPageImporter* importer) => Module1.Release(importer);
}
