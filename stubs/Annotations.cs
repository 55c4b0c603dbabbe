// Stand-in for the SDK's native core: the annotations of a page (flags, colours, borders, the subclasses'
// entries), focus, file specifications and embedding annotations into page content, built on PDFsharp.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using static AnnotationSupport;
using static Module1;

internal sealed partial class NativeDocument
{
    /// <summary>
    /// The focused annotation, one per document.
    /// </summary>
    public PdfDictionary FocusedAnnotation;
    /// <summary>
    /// Annotations taken off their page's list whose removal is not yet written to /Annots.
    /// </summary>
    public readonly HashSet<PdfDictionary> PendingRemovals = new HashSet<PdfDictionary>(ReferenceEqualityComparer.Instance);
}

/// <summary>
/// The stand-in's annotation helpers: pages' annotation lists, page events, appearances, embedding.
/// </summary>
internal static class AnnotationSupport
{
    internal const string BorderStyles = "SDBIU", HighlightModes = "NIOP";
    private static readonly string[] LineEndings = Enum.GetNames<CPdfAnnotation.TLineEnding>();
    private static readonly Dictionary<string, GCHandle> PinnedStrings = new Dictionary<string, GCHandle>();

    internal static unsafe PdfDictionary AnnotationOf(void* annotation) => StateOf<PdfDictionary>(annotation);

    internal static NativeDocument DocumentOf(PdfObject item) => item?.Owner == null ? null : NativeDocument.Of(item.Owner);

    internal static PdfItem Resolve(PdfItem item) => item is PdfReference reference ? reference.Value : item;

    /// <summary>
    /// The annotation dictionaries of the page's /Annots, in order.
    /// </summary>
    internal static List<PdfDictionary> AnnotationsOf(PdfPage page)
    {
        PdfArray annots = page.Elements.GetArray("/Annots");
        return annots == null ? new List<PdfDictionary>() : annots.Elements.Select(Resolve).OfType<PdfDictionary>().ToList();
    }

    /// <summary>
    /// The annotations that the page lists: its /Annots without those whose removal is pending.
    /// </summary>
    internal static List<PdfDictionary> Listed(PdfPage page) => AnnotationsOf(page).FindAll(a => !DocumentOf(page).PendingRemovals.Contains(a));

    internal static PdfPage PageOf(PdfDictionary annotation) => DocumentOf(annotation)?.Pdf?.Pages.Cast<PdfPage>().FirstOrDefault(page => AnnotationsOf(page).Exists(a => a == annotation));

    /// <summary>
    /// Tells the live pages of the page that an annotation was inserted (0), changed (1) or removed (2), or
    /// (below 0) only that the content changed.
    /// </summary>
    internal static unsafe void Notify(PdfPage page, PdfDictionary annotation, int change, bool layoutInvalidated)
    {
        NativeDocument document = DocumentOf(page);
        if (document == null)
            return;
        foreach (PDF.Page target in document.PagesOf(page))
        {
            if (change == 0)
                target.NotifyAnnotationInserted(NativeOf<CPdfAnnotation>(annotation));
            else if (change == 1)
                target.NotifyAnnotationChanged(NativeOf<CPdfAnnotation>(annotation));
            else if (change == 2)
                target.NotifyAnnotationRemoved(NativeOf<CPdfAnnotation>(annotation));
            target.NotifyContentChanged(layoutInvalidated, true);
        }
    }

    /// <summary>
    /// Changes the annotation, when the document may be changed, and (if asked) tells its page when that
    /// succeeds; a failed change leaves the document as modified as it was.
    /// </summary>
    internal static unsafe int Edit(void* annotation, Func<PdfDictionary, int> edit, bool notify = true, bool change = true)
    {
        PdfDictionary a = AnnotationOf(annotation);
        NativeDocument document = DocumentOf(a);
        if (document == null)
            return -999;
        bool modified = document.Modified;
        int code = change ? document.Change() : 0;
        if (code == 0 && (code = edit(a)) != 0)
            document.Modified = modified;
        PdfPage page = code == 0 && notify ? PageOf(a) : null;
        if (page != null)
            Notify(page, a, 1, false);
        return code;
    }

    internal static unsafe void Change(void* annotation, Action<PdfDictionary> change) => Reported(AnnotationOf(annotation), Edit(annotation, a => { change(a); return 0; }));

    /// <summary>
    /// The code of a change by a native that returns none: a refusal or failure reaches the document's
    /// observer, so its ErrorOccurred fires.
    /// </summary>
    internal static int Reported(PdfObject item, int code)
    {
        if (code != 0)
            DocumentOf(item)?.ObserverTarget?.RaiseErrorOccurred(code);
        return code;
    }

    internal static PdfArray Color(PdfDocument pdf, byte r, byte g, byte b) => new PdfArray(pdf, new PdfReal(r / 255.0), new PdfReal(g / 255.0), new PdfReal(b / 255.0));

    internal static double[] Numbers(PdfArray array) => array == null ? null : Enumerable.Range(0, array.Elements.Count).Select(array.Elements.GetReal).ToArray();

    internal static string[] Tokens(PdfDictionary annotation) => (annotation?.Elements.GetString("/DA") ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries);

    internal static string Number(double value) => value.ToString("0.####", CultureInfo.InvariantCulture);

    internal static string NameOf(string name) => string.IsNullOrEmpty(name) ? null : name.Substring(1);

    /// <summary>
    /// A native copy of the string, kept for the life of the process (one per distinct value).
    /// </summary>
    internal static unsafe char* Chars(string value)
    {
        if (value == null)
            return null;
        lock (PinnedStrings)
        {
            if (!PinnedStrings.TryGetValue(value, out GCHandle handle))
                PinnedStrings[value] = handle = GCHandle.Alloc(value, GCHandleType.Pinned);
            return (char*)handle.AddrOfPinnedObject();
        }
    }

    internal static void Serialize(PdfPage page)
    {
        PdfArray annots = page.Elements.GetArray("/Annots");
        foreach (PdfItem item in annots?.Elements.ToArray() ?? new PdfItem[0])
        {
            if (Resolve(item) is PdfDictionary a && DocumentOf(page).PendingRemovals.Remove(a))
                annots.Elements.Remove(item);
        }
    }

    internal static unsafe int SetLineEnding(void* line, int end, CPdfAnnotation.TLineEnding ending) => Edit(line, a =>
    {
        if ((uint)ending >= LineEndings.Length)
            return -996;
        PdfArray endings = a.Elements.GetArray("/LE");
        if (endings == null || endings.Elements.Count < 2)
            a.Elements["/LE"] = endings = new PdfArray(a.Owner, new PdfName("/None"), new PdfName("/None"));
        endings.Elements[end] = new PdfName("/" + LineEndings[(int)ending]);
        return 0;
    });

    internal static byte Channel(string value) => (byte)Math.Round(double.Parse(value, CultureInfo.InvariantCulture) * 255);

    /// <summary>
    /// The /DA that the style gives a field, written by the form fields' style writer into a scratch dictionary.
    /// </summary>
    internal static unsafe string StyleDA(PdfDocument pdf, nint style)
    {
        PdfDictionary scratch = new PdfDictionary(pdf);
        CPdfFormField* field = NativeOf<CPdfFormField>(scratch);
        CPdfFormField_SetStyle(field, (CPdfRichTextStyle*)style);
        Release(field);
        return scratch.Elements.GetString("/DA");
    }

    /// <summary>
    /// The CSS of a /DA for /DS and /RC: its font size.
    /// </summary>
    internal static string Css(string da)
    {
        string[] tokens = da.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        int i = Array.IndexOf(tokens, "Tf");
        return i < 1 ? "" : "font-size:" + tokens[i - 1] + "pt";
    }

    /// <summary>
    /// The normal appearance: the /N stream, or the one of the state that /AS picks.
    /// </summary>
    internal static PdfDictionary Appearance(PdfDictionary annotation)
    {
        PdfDictionary normal = annotation?.Elements.GetDictionary("/AP")?.Elements.GetDictionary("/N");
        if (normal != null && normal.Stream == null)
            normal = normal.Elements.GetDictionary(annotation.Elements.GetName("/AS"));
        return normal?.Stream != null ? normal : null;
    }

    /// <summary>
    /// Draws the annotation's normal appearance into the page's content, mapped onto its /Rect as PDF
    /// viewers place appearances, and removes the annotation when asked.
    /// </summary>
    internal static void Embed(PdfPage page, PdfDictionary annotation, bool remove)
    {
        PdfDictionary form = Appearance(annotation);
        if (form != null)
        {
            PdfDocument pdf = page.Owner;
            if (form.Reference == null)
                pdf.Internals.AddObject(form);
            form.Elements.SetName("/Subtype", "/Form");
            PdfDictionary xObjects = page.Resources.Elements.GetDictionary("/XObject");
            if (xObjects == null)
                page.Resources.Elements["/XObject"] = xObjects = new PdfDictionary(pdf);
            int n = 0;
            while (xObjects.Elements.ContainsKey("/Annot" + n))
                n++;
            xObjects.Elements["/Annot" + n] = form.Reference;
            double[] box = Numbers(form.Elements.GetArray("/BBox")) ?? new double[] { 0, 0, 1, 1 };
            double[] m = Numbers(form.Elements.GetArray("/Matrix")) ?? new double[] { 1, 0, 0, 1, 0, 0 };
            double[] rect = Numbers(annotation.Elements.GetArray("/Rect"));
            double[] xs = new double[4], ys = new double[4];
            for (int k = 0; k < 4; k++)
            {
                double x = box[k % 2 * 2], y = box[k / 2 * 2 + 1];
                xs[k] = m[0] * x + m[2] * y + m[4];
                ys[k] = m[1] * x + m[3] * y + m[5];
            }
            double sx = Scale(rect[2] - rect[0], xs.Max() - xs.Min()), sy = Scale(rect[3] - rect[1], ys.Max() - ys.Min());
            double e = Math.Min(rect[0], rect[2]) - xs.Min() * sx, f = Math.Min(rect[1], rect[3]) - ys.Min() * sy;
            page.Contents.PrependContent().CreateStream(Encoding.ASCII.GetBytes("q\n"));
            page.Contents.AppendContent().CreateStream(Encoding.ASCII.GetBytes($"Q q {Number(sx)} 0 0 {Number(sy)} {Number(e)} {Number(f)} cm /Annot{n} Do Q\n"));
            DocumentOf(page).Layouts.Remove(page);
        }
        if (remove)
            DocumentOf(page).PendingRemovals.Add(annotation);
        if (form != null || remove)
            Notify(page, annotation, remove ? 2 : -1, true);
        if (remove)
            Serialize(page);
    }

    internal static double Scale(double size, double boxSize) => boxSize == 0 ? 1 : Math.Abs(size) / boxSize;
}

internal partial class Module1
{
    // Page operations

    internal static unsafe ulong CPdfPage_GetAnnotationCount(CPdfPage* page) => (ulong)Listed(StateOf<PdfPage>(page)).Count;

    /// <summary>
    /// The annotation at the index of the page's list, with one reference for the caller.
    /// </summary>
    internal static unsafe CPdfAnnotation* CPdfPage_GetAnnotation(CPdfPage* page, ulong index) => NativeOf<CPdfAnnotation>(Listed(StateOf<PdfPage>(page))[(int)index]);

    internal static unsafe int CPdfPage_SetAnnotationRect(CPdfPage* page, CPdfAnnotation* annotation, double left, double bottom, double right, double top)
    {
        PdfPage pdfPage = StateOf<PdfPage>(page);
        PdfDictionary a = AnnotationOf(annotation);
        if (a == null || !Listed(pdfPage).Exists(x => x == a))
            return -999;
        int code = DocumentOf(a).Change();
        if (code != 0)
            return code;
        a.Elements["/Rect"] = new PdfArray(a.Owner, new PdfReal(left), new PdfReal(bottom), new PdfReal(right), new PdfReal(top));
        Notify(pdfPage, a, 1, false);
        return 0;
    }

    /// <summary>
    /// Takes the annotation off the page's list; the removal reaches /Annots now or at the page's Serialize.
    /// </summary>
    internal static unsafe int CPdfPage_RemoveAnnotation(CPdfPage* page, CPdfAnnotation* annotation, bool serialize)
    {
        PdfPage pdfPage = StateOf<PdfPage>(page);
        PdfDictionary a = AnnotationOf(annotation);
        if (a == null || !Listed(pdfPage).Exists(x => x == a))
            return -999;
        NativeDocument document = DocumentOf(pdfPage);
        int code = document.Change();
        if (code != 0)
            return code;
        document.PendingRemovals.Add(a);
        if (document.FocusedAnnotation == a)
            document.FocusedAnnotation = null;
        Notify(pdfPage, a, 2, false);
        return serialize ? CPdfPage_SerializeAnnotations(page) : 0;
    }

    /// <summary>
    /// Writes the page's pending annotation removals into its /Annots.
    /// </summary>
    internal static unsafe int CPdfPage_SerializeAnnotations(CPdfPage* page)
    {
        Serialize(StateOf<PdfPage>(page));
        return 0;
    }

    // Common members

    internal static unsafe CPdfAnnotation.TType CPdfAnnotation_GetType(CPdfAnnotation* annotation)
    {
        string subtype = AnnotationSupport.NameOf(AnnotationOf(annotation)?.Elements.GetName("/Subtype"));
        return subtype != null && Enum.TryParse(subtype, out CPdfAnnotation.TType type) ? type : CPdfAnnotation.TType.Unknown;
    }

    internal static unsafe uint GetAnnotationFlags(CPdfAnnotation* annotation) => (uint)(AnnotationOf(annotation)?.Elements.GetInteger("/F") ?? 0);

    internal static unsafe void CPdfAnnotation_SetFlags(CPdfAnnotation* annotation, uint flags) => Change(annotation, a => a.Elements.SetInteger("/F", (int)flags));

    internal static unsafe bool CPdfAnnotation_IsVisible(CPdfAnnotation* annotation) => IsAnnotationVisible(annotation, false);

    internal static unsafe bool CPdfAnnotation_IsLocked(CPdfAnnotation* annotation) => (GetAnnotationFlags(annotation) & (uint)PDF.AnnotationFlags.Locked) != 0;

    internal static unsafe void CPdfAnnotation_Lock(CPdfAnnotation* annotation, bool locked) => CPdfAnnotation_SetFlags(annotation, locked ? GetAnnotationFlags(annotation) | 128U : GetAnnotationFlags(annotation) & ~128U);

    /// <summary>
    /// The annotation has a name (/NM) that refers to it.
    /// </summary>
    internal static unsafe bool CPdfAnnotation_IsReservedId(CPdfAnnotation* annotation) => AnnotationOf(annotation)?.Elements.ContainsKey("/NM") == true;

    /// <summary>
    /// The annotation's intent (/IT) marks it as a quick signature.
    /// </summary>
    internal static unsafe bool CPdfAnnotation_IsMarkedAsQuickSig(CPdfAnnotation* annotation) => AnnotationOf(annotation)?.Elements.GetName("/IT") == "/QuickSign";

    internal static unsafe bool CPdfAnnotation_HasValidAppearanceStream(CPdfAnnotation* annotation) => Appearance(AnnotationOf(annotation)) != null;

    internal static unsafe void CPdfAnnotation_SetColor(CPdfAnnotation* annotation, byte r, byte g, byte b) => Change(annotation, a => a.Elements["/C"] = Color(a.Owner, r, g, b));

    internal static unsafe void CPdfAnnotation_ClearColor(CPdfAnnotation* annotation) => Change(annotation, a => a.Elements.Remove("/C"));

    internal static unsafe void CPdfAnnotation_SetOpacity(CPdfAnnotation* annotation, byte opacity) => Change(annotation, a => a.Elements.SetReal("/CA", opacity / 255.0));

    internal static unsafe void CPdfAnnotation_ClearOpacity(CPdfAnnotation* annotation) => Change(annotation, a => a.Elements.Remove("/CA"));

    internal static unsafe int CPdfAnnotation_GetBorderStyle(CPdfAnnotation* annotation)
    {
        string style = AnnotationSupport.NameOf(AnnotationOf(annotation)?.Elements.GetDictionary("/BS")?.Elements.GetName("/S"));
        return style == null ? 0 : Math.Max(0, BorderStyles.IndexOf(style[0]));
    }

    internal static unsafe int CPdfAnnotation_SetBorderStyle(CPdfAnnotation* annotation, CPdfAnnotation.TBorderStyle style) => Edit(annotation, a =>
    {
        if ((uint)style >= BorderStyles.Length)
            return -996;
        PdfDictionary border = a.Elements.GetDictionary("/BS");
        if (border == null)
            a.Elements["/BS"] = border = new PdfDictionary(a.Owner);
        border.Elements.SetName("/S", "/" + BorderStyles[(int)style]);
        return 0;
    });

    internal static unsafe int CPdfAnnotation_Focus(CPdfAnnotation* annotation)
    {
        PdfDictionary a = AnnotationOf(annotation);
        NativeDocument document = DocumentOf(a);
        if (document == null)
            return -999;
        document.FocusedAnnotation = a;
        return 0;
    }

    internal static unsafe bool CPdfAnnotation_IsFocused(CPdfAnnotation* annotation)
    {
        PdfDictionary a = AnnotationOf(annotation);
        return a != null && DocumentOf(a)?.FocusedAnnotation == a;
    }

    /// <summary>
    /// With a page, links the annotation to it (/P) and puts it back on the page's list when it is missing
    /// there; without one there is nothing to repair.
    /// </summary>
    internal static unsafe int CPdfAnnotation_Repair(CPdfAnnotation* annotation, CPdfPage* page)
    {
        PdfDictionary a = AnnotationOf(annotation);
        PdfPage pdfPage = StateOf<PdfPage>(page);
        if (a == null)
            return -999;
        if (pdfPage == null)
            return 0;
        if (pdfPage.Owner != a.Owner)
            return -996;
        int code = DocumentOf(a).Change();
        if (code != 0)
            return code;
        a.Elements["/P"] = pdfPage;
        bool inserted = DocumentOf(a).PendingRemovals.Remove(a);
        if (!AnnotationsOf(pdfPage).Exists(x => x == a))
        {
            PdfArray annots = pdfPage.Elements.GetArray("/Annots");
            if (annots == null)
                pdfPage.Elements["/Annots"] = annots = new PdfArray(a.Owner);
            annots.Elements.Add(a.Reference ?? (PdfItem)a);
            inserted = true;
        }
        Notify(pdfPage, a, inserted ? 0 : 1, false);
        return 0;
    }

    // Subclasses

    internal static unsafe int CPdfLineAnnotation_SetLineEnding1(CPdfLineAnnotation* line, CPdfAnnotation.TLineEnding ending) => SetLineEnding(line, 0, ending);

    internal static unsafe int CPdfLineAnnotation_SetLineEnding2(CPdfLineAnnotation* line, CPdfAnnotation.TLineEnding ending) => SetLineEnding(line, 1, ending);

    /// <summary>
    /// No path of /InkList has a point.
    /// </summary>
    internal static unsafe bool CPdfInkAnnotation_IsEmpty(CPdfInkAnnotation* ink) => AnnotationOf(ink)?.Elements.GetArray("/InkList")?.Elements.All(path => !(Resolve(path) is PdfArray { Elements.Count: > 0 })) ?? true;

    /// <summary>
    /// Ends the stroke in progress (the last path, when it has points): the next points start a new path.
    /// </summary>
    internal static unsafe int CPdfInkAnnotation_EndPath(CPdfInkAnnotation* ink) => Edit(ink, a =>
    {
        PdfArray paths = a.Elements.GetArray("/InkList");
        if (paths != null && paths.Elements.Count > 0 && Resolve(paths.Elements[paths.Elements.Count - 1]) is PdfArray { Elements.Count: > 0 })
            paths.Elements.Add(new PdfArray(a.Owner));
        return 0;
    });

    internal static unsafe void CPdfShapeAnnotation_SetInteriorColor(CPdfShapeAnnotation* shape, byte r, byte g, byte b) => Change(shape, a => a.Elements["/IC"] = Color(a.Owner, r, g, b));

    internal static unsafe void CPdfShapeAnnotation_ClearInteriorColor(CPdfShapeAnnotation* shape) => Change(shape, a => a.Elements.Remove("/IC"));

    internal static unsafe bool CPdfTextMarkupAnnotation_ContainsQuadrilaterals(CPdfTextMarkupAnnotation* markup) => AnnotationOf(markup)?.Elements.GetArray("/QuadPoints")?.Elements.Count >= 8;

    internal static unsafe int CPdfFreeTextAnnotation_GetContentLength(CPdfFreeTextAnnotation* freeText) => AnnotationOf(freeText)?.Elements.GetString("/Contents").Length ?? 0;

    /// <summary>
    /// The border colour: the stroke colour (RG) of /DA, black when it has none.
    /// </summary>
    internal static unsafe uint CPdfFreeTextAnnotation_GetBorderColor(CPdfFreeTextAnnotation* freeText)
    {
        string[] da = Tokens(AnnotationOf(freeText));
        int i = Array.LastIndexOf(da, "RG");
        return i < 3 ? 0U : new PDF.Rgb(Channel(da[i - 3]), Channel(da[i - 2]), Channel(da[i - 1]));
    }

    internal static unsafe int CPdfFreeTextAnnotation_SetBorderColor(CPdfFreeTextAnnotation* freeText, uint rgb) => Edit(freeText, a =>
    {
        List<string> da = Tokens(a).ToList();
        int i = da.LastIndexOf("RG");
        if (i >= 3)
            da.RemoveRange(i - 3, 4);
        PDF.Rgb color = new PDF.Rgb(rgb);
        da.AddRange(new[] { Number(color.R / 255.0), Number(color.G / 255.0), Number(color.B / 255.0), "RG" });
        a.Elements.SetString("/DA", string.Join(" ", da));
        return 0;
    });

    /// <summary>
    /// Sets the default style: its font size into the annotation's own /DA (keeping its font and colours),
    /// its alignment into /Q, its font size and other values into /DS (keeping the declarations it does not set).
    /// </summary>
    internal static unsafe int CPdfFreeTextAnnotation_SetDefaultStyle(CPdfFreeTextAnnotation* freeText, CPdfRichTextStyle* style)
    {
        NativeRichTextStyle richTextStyle = StateOf<NativeRichTextStyle>(style);
        return Edit(freeText, a =>
        {
            richTextStyle?.WriteTo(a, a.Elements.GetString("/DA"));
            NativeRichTextStyle.SetCss(a, Css(a.Elements.GetString("/DA")));
            return 0;
        });
    }

    /// <summary>
    /// Reads the default style from /DA (font size), /Q (alignment) and /DS (the other values) into the style.
    /// </summary>
    internal static unsafe int CPdfFreeTextAnnotation_GetDefaultStyle(CPdfFreeTextAnnotation* freeText, CPdfRichTextStyle* style)
    {
        PdfDictionary a = AnnotationOf(freeText);
        if (a == null)
            return -999;
        string[] da = Tokens(a);
        int i = Array.IndexOf(da, "Tf");
        int code = i < 1 ? 0 : CPdfRichTextStyle_SetFontSize(style, double.Parse(da[i - 1], CultureInfo.InvariantCulture), CPdfRichTextStyle.Unit.Points);
        StateOf<NativeRichTextStyle>(style)?.ReadCss(a.Elements.GetString("/DS"));
        return code != 0 || !a.Elements.ContainsKey("/Q") ? code : CPdfRichTextStyle_SetTextAlign(style, (CPdfRichTextStyle.TAlign)a.Elements.GetInteger("/Q"));
    }

    /// <summary>
    /// Makes the style, with its unset values taken from the current default, the default style; overriding
    /// the content drops its own styles (/RC).
    /// </summary>
    internal static unsafe int CPdfFreeTextAnnotation_UpdateDefaultStyle(CPdfFreeTextAnnotation* freeText, CPdfRichTextStyle* style, bool overrideContent)
    {
        CPdfRichTextStyle* merged = CPdfRichTextStyle_Construct((CPdfRichTextStyle*)@new(208));
        CPdfRichTextStyle* current = CPdfRichTextStyle_Construct((CPdfRichTextStyle*)@new(208));
        int code = CPdfRichTextStyle_CopyFrom(merged, style, false);
        if (code == 0)
            code = CPdfFreeTextAnnotation_GetDefaultStyle(freeText, current);
        if (code == 0)
            code = CPdfRichTextStyle_MergeWith(merged, current);
        if (code == 0)
            code = CPdfFreeTextAnnotation_SetDefaultStyle(freeText, merged);
        if (code == 0 && overrideContent)
            AnnotationOf(freeText).Elements.Remove("/RC");
        CPdfRichTextStyle_Reset(merged);
        delete(merged, 208);
        CPdfRichTextStyle_Reset(current);
        delete(current, 208);
        return code;
    }

    /// <summary>
    /// Styles a range of /Contents: /RC is rewritten with a span per run of equally styled characters.
    /// </summary>
    internal static unsafe int CPdfFreeTextAnnotation_SetStyle(CPdfFreeTextAnnotation* freeText, ulong offset, ulong length, CPdfRichTextStyle* style)
    {
        nint styleValue = (nint)style;
        return Edit(freeText, a =>
        {
            string text = a.Elements.GetString("/Contents"), richText = a.Elements.GetString("/RC");
            if (offset > (ulong)text.Length || length > (ulong)text.Length - offset)
                return -996;
            string[] styles = new string[text.Length];
            int at = 0;
            if (richText.Length > 0)
            {
                foreach (XText run in XDocument.Parse(richText).DescendantNodes().OfType<XText>())
                {
                    for (int k = 0; k < run.Value.Length && at < styles.Length; k++)
                        styles[at++] = run.Parent.Name.LocalName == "span" ? (string)run.Parent.Attribute("style") : null;
                }
            }
            string css = Css(StyleDA(a.Owner, styleValue));
            for (ulong k = offset; k < offset + length; k++)
                styles[k] = css;
            StringBuilder body = new StringBuilder("<?xml version=\"1.0\"?><body xmlns=\"http://www.w3.org/1999/xhtml\"><p>");
            for (int start = 0, end; start < text.Length; start = end)
            {
                for (end = start + 1; end < text.Length && styles[end] == styles[start]; end++) { }
                string part = SecurityElement.Escape(text.Substring(start, end - start));
                body.Append(styles[start] == null ? part : "<span style=\"" + styles[start] + "\">" + part + "</span>");
            }
            a.Elements.SetString("/RC", body.Append("</p></body>").ToString());
            return 0;
        });
    }

    internal static unsafe int CPdfLinkAnnotation_SetAction(CPdfLinkAnnotation* link, CPdfAction* action)
    {
        PdfDictionary actionDictionary = StateOf<PdfDictionary>(action);
        return Edit(link, a =>
        {
            a.Elements.Remove("/Dest");
            if (actionDictionary == null)
                a.Elements.Remove("/A");
            else
                a.Elements["/A"] = actionDictionary;
            return 0;
        });
    }

    /// <summary>
    /// The highlighting mode (/H), Invert when the link has none.
    /// </summary>
    internal static unsafe CPdfAnnotationAppearanceBase.THighlightMode CPdfLinkAnnotation_GetHighlightMode(CPdfLinkAnnotation* link)
    {
        string mode = AnnotationSupport.NameOf(AnnotationOf(link)?.Elements.GetName("/H"));
        int i = mode == null ? -1 : HighlightModes.IndexOf(mode[0]);
        return i < 0 ? CPdfAnnotationAppearanceBase.THighlightMode.Invert : (CPdfAnnotationAppearanceBase.THighlightMode)i;
    }

    internal static unsafe void CPdfLinkAnnotation_SetHighlightMode(CPdfLinkAnnotation* link, CPdfAnnotationAppearanceBase.THighlightMode mode) => Change(link, a =>
    {
        if ((uint)mode < HighlightModes.Length)
            a.Elements.SetName("/H", "/" + HighlightModes[(int)mode]);
    });

    /// <summary>
    /// Runs the link's action, or goes to its destination (/Dest), through the action executor.
    /// </summary>
    internal static unsafe int CPdfLinkAnnotation_Click(CPdfLinkAnnotation* link)
    {
        PdfDictionary a = AnnotationOf(link);
        NativeDocument document = DocumentOf(a);
        if (document == null)
            return -999;
        PdfDictionary action = a.Elements.GetDictionary("/A");
        if (action != null)
            return ActionExecutor.Run(document, action);
        PdfItem destination = a.Elements["/Dest"];
        return destination == null ? -984 : ActionExecutor.GoTo(document, destination, null);
    }

    internal static unsafe int CPdfFileAttachmentAnnotation_SetFileSpecification(CPdfFileAttachmentAnnotation* attachment, CPdfFileSpecification* fileSpecification)
    {
        PdfItem specification = StateOf<PdfItem>(fileSpecification);
        return Edit(attachment, a =>
        {
            if (specification == null)
                a.Elements.Remove("/FS");
            else
                a.Elements["/FS"] = specification;
            return 0;
        });
    }

    // File specifications: a dictionary or a string

    internal static unsafe char* CPdfFileSpecification_GetName(CPdfFileSpecification* fileSpecification)
    {
        PdfItem specification = StateOf<PdfItem>(fileSpecification);
        if (!(specification is PdfDictionary dictionary))
            return Chars((specification as PdfString)?.Value);
        string name = dictionary.Elements.GetString("/UF");
        return Chars(name.Length > 0 ? name : dictionary.Elements.ContainsKey("/F") ? dictionary.Elements.GetString("/F") : null);
    }

    internal static unsafe char* CPdfFileSpecification_GetFileSystem(CPdfFileSpecification* fileSpecification) => Chars(AnnotationSupport.NameOf((StateOf<PdfItem>(fileSpecification) as PdfDictionary)?.Elements.GetName("/FS")));

    /// <summary>
    /// The size, creation and modification times (as written) and MIME type of the embedded file (/EF), each
    /// null when the specification does not give it.
    /// </summary>
    internal static unsafe int CPdfFileSpecification_GetParams(CPdfFileSpecification* fileSpecification, out int? size, out string creationTime, out string modificationTime, out string mimeType)
    {
        PdfItem specification = StateOf<PdfItem>(fileSpecification);
        PdfDictionary files = (specification as PdfDictionary)?.Elements.GetDictionary("/EF");
        PdfDictionary file = files?.Elements.GetDictionary("/UF") ?? files?.Elements.GetDictionary("/F");
        PdfDictionary parameters = file?.Elements.GetDictionary("/Params");
        size = parameters?.Elements.ContainsKey("/Size") == true ? parameters.Elements.GetInteger("/Size") : (int?)null;
        creationTime = (parameters?.Elements["/CreationDate"] as PdfString)?.Value;
        modificationTime = (parameters?.Elements["/ModDate"] as PdfString)?.Value;
        mimeType = AnnotationSupport.NameOf(file?.Elements.GetName("/Subtype"));
        return specification == null ? -996 : 0;
    }
}

internal static partial class NativeMethods
{
    internal static unsafe void _PdfClearFocus(CPdfDocument* document)
    {
        NativeDocument state = NativeDocument.Of(document);
        if (state != null)
            state.FocusedAnnotation = null;
    }

    /// <summary>
    /// Embeds the annotations with the given object ids in a task of the stand-in: progress runs to 1, the
    /// observer is told the result. An id that is no annotation of a page fails before anything changes.
    /// </summary>
    internal static unsafe int _EmbedAnnotations(CPdfDocument* document, PDF.ObjectId* ids, ulong count, bool remove, CancellationToken cancellationToken, IProgress<float> progress, CPdfAsyncTaskObserver* observer, IPdfRefObject** taskHandle)
    {
        NativeDocument state = NativeDocument.Of(document);
        if (state?.Pdf == null)
            return -999;
        List<(PdfPage Page, PdfDictionary Annotation)> chosen = new List<(PdfPage, PdfDictionary)>();
        for (ulong i = 0; i < count; i++)
        {
            PdfDictionary annotation = state.Pdf.Internals.GetObject(new PdfObjectID((int)ids[i].Object, (int)ids[i].Generation)) as PdfDictionary;
            PdfPage page = annotation == null ? null : PageOf(annotation);
            if (page == null)
                return -999;
            chosen.Add((page, annotation));
        }
        int change = state.Change();
        if (change != 0)
            return change;
        nint observerPointer = (nint)observer;
        Task<int> work = Task.Run(() =>
        {
            int code = -997;
            try
            {
                for (int i = 0; i < chosen.Count && !cancellationToken.IsCancellationRequested; i++)
                {
                    Embed(chosen[i].Page, chosen[i].Annotation, remove);
                    progress?.Report((i + 1f) / chosen.Count);
                }
                if (chosen.Count == 0)
                    progress?.Report(1f);
                code = 0;
            }
            finally
            {
                Module1.CompleteAsyncTask(observerPointer, code);
            }
            return code;
        });
        if (taskHandle != null)
            *taskHandle = Module1.NativeOf<IPdfRefObject>(work);
        return 0;
    }
}
