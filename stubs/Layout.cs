// Stand-in for the SDK's native core: page layouts (the page's drawing blocks in z-order, the foreground
// element, image insertion, saving into the page content) and page text, built on PDFsharp's content reader.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;

/// <summary>
/// A drawing block of a page layout: operators of the page content as PDFsharp's ContentReader reads them
/// (a flat list). A block ends with the operator that closes a top-level q...Q group or BT...ET text
/// object, or with a top-level Do, sh, inline image (EI) or path-painting operator; state operators before
/// it belong to it, and operators after the last block join the last block.
/// </summary>
internal sealed class LayoutBlock
{
    public LayoutState Owner;
    public CSequence Content;
    /// <summary>
    /// For an inserted image: the image XObject and its resource name, added to the page's resources on save.
    /// </summary>
    public PdfReference Image;
    public string ImageName;
}

/// <summary>
/// A page layout: its drawing blocks in z-order (the first drawn first) and the element being edited in the
/// foreground (SetForegroundElement, Focus), which a layout made with createForeground draws on its own.
/// </summary>
internal sealed class LayoutState
{
    public PdfPage Page;
    public readonly List<LayoutBlock> Children = new List<LayoutBlock>();
    public LayoutBlock Foreground;
    public bool CreateForeground;

    public static LayoutState Read(PdfPage page)
    {
        LayoutState layout = new LayoutState { Page = page };
        int depth = 0;
        CSequence block = new CSequence();
        foreach (COperator op in ContentReader.ReadContent(page).OfType<COperator>())
        {
            block.Add(op);
            string name = op.OpCode.Name;
            depth += name == "q" || name == "BT" ? 1 : name == "Q" || name == "ET" ? -1 : 0;
            if (depth <= 0 && (name is "Q" or "ET" or "Do" or "sh" or "EI" or "S" or "s" or "f" or "F" or "f*" or "B" or "B*" or "b" or "b*" or "n"))
            {
                layout.Children.Add(new LayoutBlock { Owner = layout, Content = block });
                block = new CSequence();
                depth = 0;
            }
        }
        if (block.Count > 0)
        {
            if (layout.Children.Count == 0)
                layout.Children.Add(new LayoutBlock { Owner = layout, Content = new CSequence() });
            layout.Children[^1].Content.Add(block);
        }
        return layout;
    }

    /// <summary>
    /// Sets the element being edited (null clears it) and tells the page's observers.
    /// </summary>
    public int SetForeground(LayoutBlock block)
    {
        if (block != null && !Children.Contains(block))
            return -996;
        Foreground = block;
        foreach (PDF.Page page in NativeDocument.Of(Page.Owner).PagesOf(Page))
            page.NotifyContentChanged(false, true);
        return 0;
    }
}

/// <summary>
/// The text of a page: the strings that its content shows.
/// </summary>
internal sealed class PageTextState
{
    public int Length;

    /// <summary>
    /// The characters that the content shows (Tj, TJ, ' and "): one a byte, or one a two bytes in a Type0 font.
    /// </summary>
    public static int LengthOf(PdfPage page, CSequence content)
    {
        PdfDictionary fonts = page.Resources.Elements.GetDictionary("/Font");
        bool twoByte = false;
        int length = 0;
        foreach (COperator op in content.OfType<COperator>())
        {
            if (op.OpCode.Name == "Tf" && op.Operands.Count > 0 && op.Operands[0] is CName font)
                twoByte = fonts?.Elements.GetDictionary(font.Name)?.Elements.GetName("/Subtype") == "/Type0";
            else if (op.OpCode.Name is "Tj" or "TJ" or "'" or "\"" && op.Operands.Count > 0)
                length += Shown(op.Operands[^1], twoByte).Length;
        }
        return length;
    }

    /// <summary>
    /// The characters of a shown string or of the strings of a TJ array.
    /// </summary>
    public static string Shown(CObject operand, bool twoByte)
    {
        if (operand is CArray array)
            return string.Concat(array.Select(item => Shown(item, twoByte)));
        if (operand is not CString text)
            return "";
        if (!twoByte)
            return text.Value;
        StringBuilder result = new StringBuilder();
        for (int i = 0; i + 1 < text.Value.Length; i += 2)
            result.Append((char)((text.Value[i] << 8) | text.Value[i + 1]));
        return result.ToString();
    }
}

internal sealed partial class NativeDocument
{
    /// <summary>
    /// The cached layout and text of each page (Page.GetLayout, Page.GetText), until released.
    /// </summary>
    public readonly Dictionary<PdfPage, LayoutState> Layouts = new Dictionary<PdfPage, LayoutState>(ReferenceEqualityComparer.Instance);
    public readonly Dictionary<PdfPage, PageTextState> Texts = new Dictionary<PdfPage, PageTextState>(ReferenceEqualityComparer.Instance);

    public static NativeDocument Of(PdfPage page) => Of(page.Owner);
}

internal static partial class NativeMethods
{
    internal static unsafe int _PdfPageLayout(CPdfPage* page, bool createForeground, CPdfPageLayout** result)
    {
        PdfPage pdfPage = Module1.StateOf<PdfPage>(page);
        if (pdfPage == null)
            return -999;
        NativeDocument document = NativeDocument.Of(pdfPage);
        if (!document.Layouts.TryGetValue(pdfPage, out LayoutState layout))
            document.Layouts[pdfPage] = layout = LayoutState.Read(pdfPage);
        layout.CreateForeground |= createForeground;
        *result = Module1.NativeOf<CPdfPageLayout>(layout);
        return 0;
    }

    internal static unsafe void _ReleaseLayoutElement(CPdfLayoutElement* element)
    {
        Module1.Release(element);
    }

    /// <summary>
    /// Adds a block drawing the image XObject with its lower left corner at (x, y) of the page's space, one
    /// point a pixel times the scale (0: unscaled), on top of the others.
    /// </summary>
    internal static unsafe int _InsertImage(CPdfPageLayout* pageLayout, double x, double y, uint objectNumber, uint generation, double scale, CPdfImageLayout** result)
    {
        LayoutState layout = Module1.StateOf<LayoutState>(pageLayout);
        if (layout == null)
            return -999;
        PdfDictionary image = layout.Page.Owner.Internals.GetObject(new PdfObjectID((int)objectNumber, (int)generation)) as PdfDictionary;
        if (image == null || image.Elements.GetName("/Subtype") != "/Image")
            return -996;
        scale = scale > 0 ? scale : 1;
        PdfDictionary xobjects = layout.Page.Resources.Elements.GetDictionary("/XObject");
        HashSet<string> names = new HashSet<string>(layout.Children.Select(child => child.ImageName).Where(name => name != null));
        names.UnionWith(xobjects?.Elements.Keys ?? System.Array.Empty<string>());
        string imageName = Enumerable.Range(1, names.Count + 1).Select(n => "/Im" + n).First(n => !names.Contains(n));
        string content = string.Format(CultureInfo.InvariantCulture, "q {0} 0 0 {1} {2} {3} cm {4} Do Q",
            image.Elements.GetInteger("/Width") * scale, image.Elements.GetInteger("/Height") * scale, x, y, imageName);
        LayoutBlock block = new LayoutBlock { Owner = layout, Content = ContentReader.ReadContent(Encoding.ASCII.GetBytes(content)), Image = image.Reference, ImageName = imageName };
        layout.Children.Add(block);
        *result = Module1.NativeOf<CPdfImageLayout>(block);
        return 0;
    }

    /// <summary>
    /// The stand-in's layouts hold drawing blocks and hand out no variable text block, so there is no text to
    /// format.
    /// </summary>
    internal static unsafe int _FormatText(CPdfVariableTextBlock* block, ulong offset, ulong length, CPdfRichTextStyle* style, bool keepParagraphStyle) => -989;

    /// <summary>
    /// The page's text, read from the page content as it is now (whatever changed it); without the
    /// foreground, the strings of the element being edited are left out.
    /// </summary>
    internal static unsafe int _PdfPageText(CPdfPage* page, bool includeForeground, CPdfPageRichText** result)
    {
        PdfPage pdfPage = Module1.StateOf<PdfPage>(page);
        if (pdfPage == null)
            return -999;
        NativeDocument document = NativeDocument.Of(pdfPage);
        PageTextState text = new PageTextState { Length = PageTextState.LengthOf(pdfPage, ContentReader.ReadContent(pdfPage)) };
        if (!includeForeground && document.Layouts.TryGetValue(pdfPage, out LayoutState layout) && layout.Foreground != null)
            text.Length -= PageTextState.LengthOf(pdfPage, layout.Foreground.Content);
        document.Texts[pdfPage] = text;
        *result = Module1.NativeOf<CPdfPageRichText>(text);
        return 0;
    }

    internal static unsafe void _ReleasePageText(CPdfPageRichText* text)
    {
        Module1.Release(text);
    }
}

internal partial class Module1
{
    internal static unsafe bool CPdfPage_IsTextLoaded(CPdfPage* page)
    {
        PdfPage pdfPage = StateOf<PdfPage>(page);
        return pdfPage != null && NativeDocument.Of(pdfPage).Texts.ContainsKey(pdfPage);
    }

    internal static unsafe bool CPdfPage_GetDrawForegroundContents(CPdfPage* page)
    {
        PdfPage pdfPage = StateOf<PdfPage>(page);
        return pdfPage != null && NativeDocument.Of(pdfPage).Layouts.TryGetValue(pdfPage, out LayoutState layout) && layout.CreateForeground && layout.Foreground != null;
    }

    internal static unsafe void CPdfPage_ReleaseLayout(CPdfPage* page)
    {
        PdfPage pdfPage = StateOf<PdfPage>(page);
        if (pdfPage != null)
            NativeDocument.Of(pdfPage).Layouts.Remove(pdfPage);
    }

    internal static unsafe int CPdfLayoutElement_Focus(CPdfLayoutElement* element)
    {
        LayoutBlock block = StateOf<LayoutBlock>(element);
        return block == null ? -996 : block.Owner.SetForeground(block);
    }

    /// <summary>
    /// Writes the blocks in their order as the page content and the inserted images into its resources.
    /// </summary>
    internal static unsafe int CPdfPageLayout_SaveChanges(CPdfPageLayout* pageLayout)
    {
        LayoutState layout = StateOf<LayoutState>(pageLayout);
        if (layout == null)
            return -999;
        int code = NativeDocument.Of(layout.Page).Change();
        if (code != 0)
            return code;
        CSequence content = new CSequence();
        foreach (LayoutBlock block in layout.Children)
        {
            content.Add(block.Content);
            if (block.Image == null)
                continue;
            PdfDictionary xobjects = layout.Page.Resources.Elements.GetDictionary("/XObject");
            if (xobjects == null)
                layout.Page.Resources.Elements["/XObject"] = xobjects = new PdfDictionary(layout.Page.Owner);
            xobjects.Elements[block.ImageName] = block.Image;
        }
        layout.Page.Contents.ReplaceContent(content);
        NativeDocument document = NativeDocument.Of(layout.Page);
        document.Texts.Remove(layout.Page);
        foreach (PDF.Page page in document.PagesOf(layout.Page))
            page.NotifyContentChanged(true, false);
        return 0;
    }

    internal static unsafe int CPdfLayoutRoot_SetForegroundElement(CPdfLayoutRoot* root, CPdfLayoutElement* element)
    {
        LayoutState layout = StateOf<LayoutState>(root);
        LayoutBlock block = StateOf<LayoutBlock>(element);
        if (layout == null)
            return -999;
        return element != null && block == null ? -996 : layout.SetForeground(block);
    }

    /// <summary>
    /// Tells the page's observers that the foreground contents changed; nothing to do without a foreground
    /// element.
    /// </summary>
    internal static unsafe int CPdfLayoutRoot_UpdateForegroundContents(CPdfLayoutRoot* root)
    {
        LayoutState layout = StateOf<LayoutState>(root);
        if (layout == null)
            return -999;
        return layout.Foreground == null ? -998 : layout.SetForeground(layout.Foreground);
    }

    internal static unsafe int CPdfLayoutRoot_GetZOrderCount(CPdfLayoutRoot* root)
    {
        return StateOf<LayoutState>(root)?.Children.Count ?? 0;
    }

    internal static unsafe int CPdfLayoutRoot_MoveChildInZOrder(CPdfLayoutRoot* root, ulong source, ulong destination)
    {
        LayoutState layout = StateOf<LayoutState>(root);
        if (layout == null)
            return -999;
        if (source >= (ulong)layout.Children.Count || destination >= (ulong)layout.Children.Count)
            return -996;
        LayoutBlock block = layout.Children[(int)source];
        layout.Children.RemoveAt((int)source);
        layout.Children.Insert((int)destination, block);
        return 0;
    }

    /// <summary>
    /// Removes the clipping operators (W, W*) of a child block, or of all blocks for the layout itself.
    /// </summary>
    internal static unsafe int CPdfLayoutRoot_RemoveClip(CPdfLayoutRoot* root, CPdfLayoutElement* element)
    {
        LayoutState layout = StateOf<LayoutState>(root);
        LayoutBlock block = StateOf<LayoutBlock>(element);
        if (layout == null)
            return -999;
        if ((void*)root != element && (block == null || block.Owner != layout))
            return -996;
        int removed = 0;
        foreach (LayoutBlock child in block == null ? layout.Children : new List<LayoutBlock> { block })
        {
            foreach (COperator op in child.Content.OfType<COperator>().Where(op => op.OpCode.Name is "W" or "W*").ToList())
            {
                child.Content.Remove(op);
                removed++;
            }
        }
        return removed == 0 ? -998 : 0;
    }

    internal static unsafe int CPdfPageRichText_GetContentLength(CPdfPageRichText* text)
    {
        return StateOf<PageTextState>(text)?.Length ?? 0;
    }
}
