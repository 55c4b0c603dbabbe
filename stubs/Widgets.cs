// Stand-in for the SDK's native core: widget annotations (buttons, text boxes, list and combo boxes) working on
// the widget's dictionary and its field, with text measured in the font file that the environment finds, built
// on PDFsharp.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using static AnnotationSupport;

internal sealed partial class NativeDocument
{
    /// <summary>
    /// The scroll position (x, y in points) of the text boxes that were scrolled, by widget.
    /// </summary>
    public readonly Dictionary<PdfDictionary, (double X, double Y)> TextScroll = new Dictionary<PdfDictionary, (double X, double Y)>(ReferenceEqualityComparer.Instance);
    /// <summary>
    /// The combo boxes whose list is open.
    /// </summary>
    public readonly HashSet<PdfDictionary> ExpandedCombos = new HashSet<PdfDictionary>(ReferenceEqualityComparer.Instance);
}

internal partial class Module1
{
    private const int ReadOnlyFlag = 1, RequiredFlag = 2, MultilineFlag = 4096, PasswordFlag = 8192, NoToggleToOffFlag = 16384, RadioFlag = 32768, PushFlag = 65536, ComboFlag = 131072, MultiSelectFlag = 2097152, DoNotScrollFlag = 8388608, CombFlag = 16777216, RichTextFlag = 33554432, UnisonFlag = 33554432;
    private static readonly ConcurrentDictionary<string, XGlyphTypeface> Typefaces = new ConcurrentDictionary<string, XGlyphTypeface>();
    private static XGraphics measurer;

    /// <summary>
    /// The widget's field: the widget itself when merged with it (or without a parent), else its /Parent.
    /// </summary>
    private static PdfDictionary FieldOf(PdfDictionary widget) => widget.Elements.ContainsKey("/T") ? widget : widget.Elements.GetDictionary("/Parent") ?? widget;

    private static string FieldType(PdfDictionary field) => Holder(field, "/FT")?.Elements.GetName("/FT");

    /// <summary>
    /// Calls the form field natives on the widget's field (a native field made for the call).
    /// </summary>
    private static unsafe T OnField<T>(void* widget, Func<nint, T> call)
    {
        PdfDictionary w = AnnotationOf(widget);
        CPdfFormField* field = NativeOf<CPdfFormField>(w == null ? null : FieldOf(w));
        try
        {
            return call((nint)field);
        }
        finally
        {
            Release(field);
        }
    }

    /// <summary>
    /// Changes the widget's field through the form field natives, which tell the pages of the field's widgets.
    /// </summary>
    private static unsafe int EditField(void* widget, Func<nint, int> call)
    {
        nint pointer = (nint)widget;
        return Edit(widget, w => OnField((void*)pointer, call), false);
    }

    private static unsafe int SetFieldFlag(void* widget, int mask, bool on) => EditField(widget, f => CPdfFormField_SetFlag((CPdfFormField*)f, mask, on ? mask : 0));

    /// <summary>
    /// The widgets of a field: its /Kids, and the field itself when merged with a widget.
    /// </summary>
    private static List<PdfDictionary> WidgetsOf(PdfDictionary field)
    {
        List<PdfDictionary> widgets = field.Elements.GetArray("/Kids")?.Elements.Select(Resolve).OfType<PdfDictionary>().ToList() ?? new List<PdfDictionary>();
        if (widgets.Count == 0 || field.Elements.GetName("/Subtype") == "/Widget")
            widgets.Insert(0, field);
        return widgets;
    }

    /// <summary>
    /// The appearance state that shows the button on: the name of its normal appearance other than /Off.
    /// </summary>
    private static string OnState(PdfDictionary widget) => widget.Elements.GetDictionary("/AP")?.Elements.GetDictionary("/N")?.Elements.Keys.FirstOrDefault(k => k != "/Off") ?? "/Yes";

    /// <summary>
    /// Turns a check box or radio button on or off: its field's value (/V) and the appearance state (/AS) of the
    /// field's widgets, on for this one and those of the same on state (for radios, only in unison).
    /// </summary>
    private static int SetChecked(PdfDictionary widget, bool on)
    {
        PdfDictionary field = FieldOf(widget);
        int flags = FieldFlags(field);
        if (FieldType(field) != "/Btn" || (flags & PushFlag) != 0)
            return -996;
        string state = OnState(widget);
        foreach (PdfDictionary kid in WidgetsOf(field))
            kid.Elements.SetName("/AS", on && (kid == widget || ((flags & RadioFlag) == 0 || (flags & UnisonFlag) != 0) && OnState(kid) == state) ? OnState(kid) : "/Off");
        field.Elements.SetName("/V", on ? state : "/Off");
        return 0;
    }

    /// <summary>
    /// The widget's font (the /DA it has or inherits, else the form's, named in the form's /DR) at its size (0,
    /// auto size, as 12 points), found by the environment; null when no font file is found.
    /// </summary>
    private static XFont FontOf(PdfDictionary widget, out double size)
    {
        string[] da = Tokens(Holder(widget, "/DA") ?? AcroFormOf(widget));
        int i = Array.IndexOf(da, "Tf");
        size = i < 2 ? 0 : double.Parse(da[i - 1], System.Globalization.CultureInfo.InvariantCulture);
        if (size <= 0)
            size = 12;
        string name = i < 2 ? "/Helvetica" : da[i - 2];
        PdfDictionary font = AcroFormOf(widget)?.Elements.GetDictionary("/DR")?.Elements.GetDictionary("/Font")?.Elements.GetDictionary(name);
        if (font == null)
        {
            font = new PdfDictionary();
            font.Elements.SetName("/BaseFont", name);
        }
        Uri uri = NativeModule.FontUri(DocumentOf(widget)?.Host, font);
        return uri == null ? null : new XFont(Typefaces.GetOrAdd(uri.LocalPath, path => new XGlyphTypeface(XFontSource.CreateFromFile(path))), size, new XPdfFontOptions(PdfFontEncoding.Unicode), null);
    }

    private static double Measure(XFont font, string text)
    {
        measurer ??= XGraphics.CreateMeasureContext(new XSize(1, 1), XGraphicsUnit.Point, XPageDirection.Downwards, null);
        return font == null ? 0 : measurer.MeasureString(text, font).Width;
    }

    /// <summary>
    /// The inner size of the widget: its /Rect less the border and as much padding on each side, turned with
    /// its content rotation (/MK /R).
    /// </summary>
    private static (double Width, double Height) Box(PdfDictionary widget)
    {
        double[] rect = Numbers(widget.Elements.GetArray("/Rect")) ?? new double[4];
        double inset = 4 * BorderWidth(widget), width = Math.Max(0, Math.Abs(rect[2] - rect[0]) - inset), height = Math.Max(0, Math.Abs(rect[3] - rect[1]) - inset);
        return Rotation(widget) % 180 == 0 ? (width, height) : (height, width);
    }

    private static double BorderWidth(PdfDictionary widget)
    {
        PdfDictionary style = widget.Elements.GetDictionary("/BS");
        PdfArray border = widget.Elements.GetArray("/Border");
        return style?.Elements.ContainsKey("/W") == true ? style.Elements.GetReal("/W") : border?.Elements.Count >= 3 ? border.Elements.GetReal(2) : 1;
    }

    private static int Rotation(PdfDictionary widget) => ((widget.Elements.GetDictionary("/MK")?.Elements.GetInteger("/R") ?? 0) % 360 + 360) % 360;

    /// <summary>
    /// The text of the field's value; a value that is no text (a button's state, a signature) has none.
    /// </summary>
    private static string Value(PdfDictionary widget) => Resolve(Holder(widget, "/V")?.Elements["/V"]) is PdfString text ? text.Value : "";

    /// <summary>
    /// The lines of the text box's value (start offset, text): one for a single-line field; a multiline field
    /// breaks at line ends and wraps at spaces to the box's width.
    /// </summary>
    private static List<(int Start, string Text)> Lines(PdfDictionary widget, XFont font, string value)
    {
        List<(int Start, string Text)> lines = new List<(int Start, string Text)>();
        if ((FieldFlags(FieldOf(widget)) & MultilineFlag) == 0)
        {
            lines.Add((0, value));
            return lines;
        }
        double width = Box(widget).Width;
        foreach (Match paragraph in Regex.Matches(value, @"(?<=^|\n|\r(?!\n))[^\r\n]*"))
        {
            int start = paragraph.Index, end = paragraph.Index + paragraph.Length, accepted = start;
            for (int k = start; k <= end; k++)
            {
                if (k < end && value[k] != ' ')
                    continue;
                if (accepted > start && Measure(font, value.Substring(start, k - start)) > width)
                {
                    lines.Add((start, value.Substring(start, accepted - start)));
                    start = accepted + 1;
                }
                accepted = k;
            }
            lines.Add((start, value.Substring(start, end - start)));
        }
        return lines;
    }

    /// <summary>
    /// Scrolls the text box, within its content; a field that does not scroll stays.
    /// </summary>
    private static int ScrollText(PdfDictionary widget, double x, double y)
    {
        if ((FieldFlags(FieldOf(widget)) & DoNotScrollFlag) != 0)
            return -984;
        XFont font = FontOf(widget, out double size);
        List<(int Start, string Text)> lines = Lines(widget, font, Value(widget));
        (double width, double height) = Box(widget);
        double contentWidth = lines.Max(line => Measure(font, line.Text)), contentHeight = lines.Count * (font?.GetHeight() ?? size);
        DocumentOf(widget).TextScroll[widget] = (Math.Clamp(x, 0, Math.Max(0, contentWidth - width)), Math.Clamp(y, 0, Math.Max(0, contentHeight - height)));
        return 0;
    }

    /// <summary>
    /// The export values of a choice field's options (/Opt: strings or [export, display] pairs).
    /// </summary>
    private static List<string> Options(PdfDictionary field)
    {
        PdfArray options = Holder(field, "/Opt")?.Elements.GetArray("/Opt");
        return options?.Elements.Select(Resolve).Select(o => o is PdfArray pair ? pair.Elements.GetString(0) : (o as PdfString)?.Value).ToList() ?? new List<string>();
    }

    /// <summary>
    /// The option is among the field's values (/V; the indices of /I only follow it).
    /// </summary>
    private static bool Selected(PdfDictionary field, string option)
    {
        PdfItem value = Resolve(Holder(field, "/V")?.Elements["/V"]);
        return value is PdfArray values ? values.Elements.Select(Resolve).OfType<PdfString>().Any(v => v.Value == option) : (value as PdfString)?.Value == option;
    }

    /// <summary>
    /// Selects or deselects an option: the field's /V (a string, or an array of them for several) and /I (the
    /// indexes) hold the selected options; without multi-select a selection replaces the others.
    /// </summary>
    private static unsafe int Select(CPdfWidgetAnnotation* widget, ulong option, bool select) => Edit(widget, w =>
    {
        PdfDictionary field = FieldOf(w);
        List<string> options = Options(field);
        if (option >= (ulong)options.Count)
            return -996;
        List<int> chosen = Enumerable.Range(0, options.Count).Where(k => Selected(field, options[k]) && (!select || (FieldFlags(field) & MultiSelectFlag) != 0) && k != (int)option).ToList();
        if (select)
            chosen.Add((int)option);
        chosen.Sort();
        field.Elements.Remove("/V");
        field.Elements.Remove("/I");
        if (chosen.Count > 0)
        {
            field.Elements["/V"] = chosen.Count == 1 ? new PdfString(options[chosen[0]]) : new PdfArray(field.Owner, chosen.Select(k => new PdfString(options[k])).ToArray());
            field.Elements["/I"] = new PdfArray(field.Owner, chosen.Select(k => new PdfInteger(k)).ToArray());
        }
        return 0;
    });

    /// <summary>
    /// How many options the list shows: those that fit its inner height at its font's line height.
    /// </summary>
    private static int VisibleOptions(PdfDictionary widget)
    {
        XFont font = FontOf(widget, out double size);
        return Math.Max(1, (int)(Box(widget).Height / (font?.GetHeight() ?? size)));
    }

    private static int TopIndex(PdfDictionary widget) => Holder(widget, "/TI")?.Elements.GetInteger("/TI") ?? 0;

    /// <summary>
    /// Scrolls the list so that the option at <paramref name="top"/> (kept within the options) is its first
    /// visible one (/TI).
    /// </summary>
    private static void ScrollList(PdfDictionary widget, int top)
    {
        FieldOf(widget).Elements.SetInteger("/TI", Math.Clamp(top, 0, Math.Max(0, Options(FieldOf(widget)).Count - VisibleOptions(widget))));
    }

    // Kind and binding

    internal static unsafe bool CPdfWidgetAnnotation_IsCheckBoxWidget(CPdfWidgetAnnotation* widget)
    {
        PdfDictionary w = AnnotationOf(widget);
        return w != null && FieldType(FieldOf(w)) == "/Btn" && (FieldFlags(FieldOf(w)) & (RadioFlag | PushFlag)) == 0;
    }

    internal static unsafe bool CPdfWidgetAnnotation_IsRadioButtonWidget(CPdfWidgetAnnotation* widget)
    {
        PdfDictionary w = AnnotationOf(widget);
        return w != null && FieldType(FieldOf(w)) == "/Btn" && (FieldFlags(FieldOf(w)) & (RadioFlag | PushFlag)) == RadioFlag;
    }

    /// <summary>
    /// Binds the widget to the field (a kid of it, out of its former parent's /Kids); null unbinds it.
    /// </summary>
    internal static unsafe int CPdfWidgetAnnotation_SetField(CPdfWidgetAnnotation* widget, CPdfFormField* fieldPointer)
    {
        PdfDictionary field = StateOf<PdfDictionary>(fieldPointer);
        return Edit(widget, w =>
        {
            if (field == w)
                return -996;
            PdfArray kids = w.Elements.GetDictionary("/Parent")?.Elements.GetArray("/Kids");
            for (int i = (kids?.Elements.Count ?? 0) - 1; i >= 0; i--)
            {
                if (Resolve(kids.Elements[i]) == w)
                    kids.Elements.RemoveAt(i);
            }
            w.Elements.Remove("/Parent");
            if (field == null)
                return 0;
            w.Elements["/Parent"] = field;
            kids = field.Elements.GetArray("/Kids");
            if (kids == null)
                field.Elements["/Kids"] = kids = new PdfArray(field.Owner);
            kids.Elements.Add(w.Reference ?? (PdfItem)w);
            return 0;
        });
    }

    internal static unsafe int CPdfWidgetAnnotation_SetAction(CPdfWidgetAnnotation* widget, CPdfAction* actionPointer)
    {
        PdfDictionary action = StateOf<PdfDictionary>(actionPointer);
        return Edit(widget, w =>
        {
            if (action == null)
                w.Elements.Remove("/A");
            else
                w.Elements["/A"] = action;
            return 0;
        });
    }

    /// <summary>
    /// A click: a check box toggles, a radio button turns on (or off when on, without NoToggleToOff), a push
    /// button runs its action, a text field asks the host to edit it, a combo box opens its list; other widgets
    /// have nothing to do.
    /// </summary>
    internal static unsafe int CPdfWidgetAnnotation_Click(CPdfWidgetAnnotation* widgetPointer)
    {
        PdfDictionary w = AnnotationOf(widgetPointer);
        if (w == null)
            return -999;
        PdfDictionary field = FieldOf(w);
        int flags = FieldFlags(field);
        NativeDocument document = DocumentOf(w);
        switch (FieldType(field))
        {
            case "/Btn" when (flags & PushFlag) != 0:
                PdfDictionary action = w.Elements.GetDictionary("/A");
                return action == null ? -984 : ActionExecutor.Run(document, action);
            case "/Btn":
                ValueChanging(document);
                return Edit(widgetPointer, widget => SetChecked(widget, (flags & (RadioFlag | NoToggleToOffFlag)) == (RadioFlag | NoToggleToOffFlag) || widget.Elements.GetName("/AS") is "" or "/Off"));
            case "/Tx":
                PdfPage page = PageOf(w);
                if (page == null)
                    return -999;
                int index = Enumerable.Range(0, document.Pdf.PageCount).First(i => document.Pdf.Pages[i] == page);
                PdfObjectID id = w.Reference?.ObjectID ?? default;
                document.Host.OnEditWidget(index, new PDF.ObjectId((uint)id.ObjectNumber, (uint)id.GenerationNumber));
                return 0;
            case "/Ch" when (flags & ComboFlag) != 0:
                document.ExpandedCombos.Add(w);
                return 0;
            default:
                return -984;
        }
    }

    // Field attributes

    internal static unsafe int CPdfWidgetAnnotation_SetRequired(CPdfWidgetAnnotation* widget, bool required) => SetFieldFlag(widget, RequiredFlag, required);
    internal static unsafe int CPdfWidgetAnnotation_SetFieldReadOnly(CPdfWidgetAnnotation* widget, bool readOnly) => SetFieldFlag(widget, ReadOnlyFlag, readOnly);
    internal static unsafe int CPdfWidgetAnnotation_SetPassword(CPdfWidgetAnnotation* widget, bool password) => SetFieldFlag(widget, PasswordFlag, password);
    internal static unsafe int CPdfWidgetAnnotation_SetMultiline(CPdfWidgetAnnotation* widget, bool multiline) => SetFieldFlag(widget, MultilineFlag, multiline);
    internal static unsafe int CPdfWidgetAnnotation_SetDoNotScroll(CPdfWidgetAnnotation* widget, bool doNotScroll) => SetFieldFlag(widget, DoNotScrollFlag, doNotScroll);
    internal static unsafe int CPdfWidgetAnnotation_SetRichText(CPdfWidgetAnnotation* widget, bool richText) => SetFieldFlag(widget, RichTextFlag, richText);
    internal static unsafe int CPdfWidgetAnnotation_SetComb(CPdfWidgetAnnotation* widget, bool comb) => SetFieldFlag(widget, CombFlag, comb);
    internal static unsafe int CPdfWidgetAnnotation_SetRadiosInUnison(CPdfWidgetAnnotation* widget, bool radiosInUnison) => SetFieldFlag(widget, UnisonFlag, radiosInUnison);

    internal static unsafe int CPdfWidgetAnnotation_SetMaxLength(CPdfWidgetAnnotation* widget, int maxLength) => EditField(widget, f =>
    {
        CPdfTextFormField_SetMaxLength((CPdfTextFormField*)f, maxLength);
        return 0;
    });

    internal static unsafe int CPdfWidgetAnnotation_SetChecked(CPdfWidgetAnnotation* widget, bool isChecked) => Edit(widget, w => SetChecked(w, isChecked));

    internal static unsafe int CPdfWidgetAnnotation_GetTextAlignment(CPdfWidgetAnnotation* widget) => OnField(widget, f => CPdfFormField_GetTextAlignment((CPdfFormField*)f));

    internal static unsafe int CPdfWidgetAnnotation_SetTextAlignment(CPdfWidgetAnnotation* widget, int alignment) => EditField(widget, f => CPdfFormField_SetTextAlignment((CPdfFormField*)f, alignment));

    /// <summary>
    /// Reads the default style: the font size of the /DA that the widget has or inherits, its field's alignment,
    /// the other values of the /DS of its field.
    /// </summary>
    internal static unsafe int CPdfWidgetAnnotation_GetDefaultStyle(CPdfWidgetAnnotation* widget, CPdfRichTextStyle* style)
    {
        PdfDictionary w = AnnotationOf(widget);
        if (w == null)
            return -999;
        string[] da = Tokens(Holder(w, "/DA") ?? AcroFormOf(w));
        int i = Array.IndexOf(da, "Tf");
        int code = i < 1 ? 0 : CPdfRichTextStyle_SetFontSize(style, double.Parse(da[i - 1], System.Globalization.CultureInfo.InvariantCulture), CPdfRichTextStyle.Unit.Points);
        StateOf<NativeRichTextStyle>(style)?.ReadCss(Holder(w, "/DS")?.Elements.GetString("/DS"));
        return code != 0 ? code : CPdfRichTextStyle_SetTextAlign(style, (CPdfRichTextStyle.TAlign)CPdfWidgetAnnotation_GetTextAlignment(widget));
    }

    internal static unsafe int CPdfWidgetAnnotation_SetDefaultStyle(CPdfWidgetAnnotation* widget, CPdfRichTextStyle* defaultStyle)
    {
        nint style = (nint)defaultStyle;
        return EditField(widget, f =>
        {
            CPdfFormField_SetStyle((CPdfFormField*)f, (CPdfRichTextStyle*)style);
            return 0;
        });
    }

    private static unsafe int SetAppearanceColor(void* widget, string key, PDF.Rgb? rgb) => Edit(widget, w =>
    {
        PdfDictionary characteristics = w.Elements.GetDictionary("/MK");
        if (characteristics == null)
            w.Elements["/MK"] = characteristics = new PdfDictionary(w.Owner);
        if (rgb == null)
            characteristics.Elements.Remove(key);
        else
            characteristics.Elements[key] = Color(w.Owner, rgb.Value.R, rgb.Value.G, rgb.Value.B);
        return 0;
    });

    internal static unsafe int CPdfWidgetAnnotation_SetBorderColor(CPdfWidgetAnnotation* widget, PDF.Rgb color) => SetAppearanceColor(widget, "/BC", color);
    internal static unsafe int CPdfWidgetAnnotation_ClearBorderColor(CPdfWidgetAnnotation* widget) => SetAppearanceColor(widget, "/BC", null);
    internal static unsafe int CPdfWidgetAnnotation_SetBackgroundColor(CPdfWidgetAnnotation* widget, PDF.Rgb color) => SetAppearanceColor(widget, "/BG", color);
    internal static unsafe int CPdfWidgetAnnotation_ClearBackgroundColor(CPdfWidgetAnnotation* widget) => SetAppearanceColor(widget, "/BG", null);

    // Text boxes

    internal static unsafe int CPdfWidgetAnnotation_GetContentLength(CPdfWidgetAnnotation* widget)
    {
        PdfDictionary w = AnnotationOf(widget);
        return w == null ? 0 : Value(w).Length;
    }

    internal static unsafe double CPdfWidgetAnnotation_GetTextBoxContentWidth(CPdfWidgetAnnotation* widget)
    {
        PdfDictionary w = AnnotationOf(widget);
        XFont font = w == null ? null : FontOf(w, out _);
        return font == null ? 0 : Lines(w, font, Value(w)).Max(line => Measure(font, line.Text));
    }

    internal static unsafe double CPdfWidgetAnnotation_GetTextBoxContentHeight(CPdfWidgetAnnotation* widget)
    {
        PdfDictionary w = AnnotationOf(widget);
        XFont font = w == null ? null : FontOf(w, out _);
        return font == null ? 0 : Lines(w, font, Value(w)).Count * font.GetHeight();
    }

    /// <summary>
    /// Scrolls the text box as little as brings the caret before the character at the offset into view; a caret
    /// where a line wraps stays at the end of the earlier line when asked to keep at the current line.
    /// </summary>
    internal static unsafe int CPdfWidgetAnnotation_ScrollToMakeCaretVisible(CPdfWidgetAnnotation* widget, ulong caretOffset, bool keepAtCurrentLine)
    {
        PdfDictionary w = AnnotationOf(widget);
        if (w == null)
            return -999;
        string value = Value(w);
        if (caretOffset > (ulong)value.Length)
            return -996;
        int offset = (int)caretOffset;
        XFont font = FontOf(w, out double size);
        List<(int Start, string Text)> lines = Lines(w, font, value);
        int i = lines.FindLastIndex(line => line.Start <= offset);
        if (keepAtCurrentLine && i > 0 && offset == lines[i].Start && value[offset - 1] == ' ')
            i--;
        double x = Measure(font, value.Substring(lines[i].Start, offset - lines[i].Start)), lineHeight = font?.GetHeight() ?? size;
        (double width, double height) = Box(w);
        DocumentOf(w).TextScroll.TryGetValue(w, out (double X, double Y) scroll);
        return ScrollText(w, Math.Max(Math.Min(scroll.X, x), x - width), Math.Max(Math.Min(scroll.Y, i * lineHeight), (i + 1) * lineHeight - height));
    }

    // List and combo boxes

    internal static unsafe int CPdfWidgetAnnotation_GetOptionsCount(CPdfWidgetAnnotation* widget)
    {
        PdfDictionary w = AnnotationOf(widget);
        return w == null ? 0 : Options(FieldOf(w)).Count;
    }

    internal static unsafe int CPdfWidgetAnnotation_SelectOption(CPdfWidgetAnnotation* widget, ulong option) => Select(widget, option, true);

    internal static unsafe int CPdfWidgetAnnotation_DeselectOption(CPdfWidgetAnnotation* widget, ulong option) => Select(widget, option, false);

    internal static unsafe bool CPdfWidgetAnnotation_IsOptionSelected(CPdfWidgetAnnotation* widget, ulong option)
    {
        PdfDictionary w = AnnotationOf(widget);
        List<string> options = w == null ? new List<string>() : Options(FieldOf(w));
        return option < (ulong)options.Count && Selected(FieldOf(w), options[(int)option]);
    }

    internal static unsafe int CPdfWidgetAnnotation_GetTopOption(CPdfWidgetAnnotation* widget)
    {
        PdfDictionary w = AnnotationOf(widget);
        return w == null ? 0 : TopIndex(w);
    }

    internal static unsafe int CPdfWidgetAnnotation_GetBottomOption(CPdfWidgetAnnotation* widget)
    {
        PdfDictionary w = AnnotationOf(widget);
        return w == null ? 0 : Math.Min(Options(FieldOf(w)).Count, TopIndex(w) + VisibleOptions(w)) - 1;
    }

    /// <summary>
    /// Scrolls the list as little as shows the option; scrolling is viewing, allowed on any document.
    /// </summary>
    internal static unsafe int CPdfWidgetAnnotation_ScrollToMakeOptionVisible(CPdfWidgetAnnotation* widget, ulong optionIndex) => Edit(widget, w =>
    {
        if (optionIndex >= (ulong)Options(FieldOf(w)).Count)
            return -996;
        int option = (int)optionIndex, top = TopIndex(w);
        ScrollList(w, option < top ? option : Math.Max(top, option - VisibleOptions(w) + 1));
        return 0;
    }, change: false);

    /// <summary>
    /// Highlights the option, which brings it into view (the highlight itself is the viewer's drawing).
    /// </summary>
    internal static unsafe int CPdfWidgetAnnotation_SetHighlightedOption(CPdfWidgetAnnotation* widget, ulong option) => CPdfWidgetAnnotation_ScrollToMakeOptionVisible(widget, option);

    internal static unsafe bool CPdfWidgetAnnotation_IsExpanded(CPdfWidgetAnnotation* widget)
    {
        PdfDictionary w = AnnotationOf(widget);
        return w != null && DocumentOf(w)?.ExpandedCombos.Contains(w) == true;
    }
}

internal partial class Module1
{
    // Page side

    internal static unsafe double CPdfPage_GetTextBoxBorderWidth(CPdfPage* page, CPdfWidgetAnnotation* widget)
    {
        PdfDictionary w = AnnotationOf(widget);
        return w == null ? 0 : BorderWidth(w);
    }

    internal static unsafe int CPdfPage_GetWidgetContentRotation(CPdfPage* page, CPdfWidgetAnnotation* widget)
    {
        PdfDictionary w = AnnotationOf(widget);
        return w == null ? 0 : Rotation(w);
    }

    internal static unsafe void CPdfPage_TextBoxScrollTo(CPdfPage* page, CPdfWidgetAnnotation* widget, double x, double y)
    {
        PdfDictionary w = AnnotationOf(widget);
        if (w != null)
            ScrollText(w, x, y);
    }

    /// <summary>
    /// Scrolls the list to the vertical position: the option at it (in lines of the font's height) comes first.
    /// </summary>
    internal static unsafe void CPdfPage_ListBoxScrollTo(CPdfPage* page, CPdfWidgetAnnotation* widgetPointer, double x, double y)
    {
        PdfDictionary w = AnnotationOf(widgetPointer);
        if (w != null)
        {
            XFont font = FontOf(w, out double size);
            Edit(widgetPointer, widget => { ScrollList(widget, (int)Math.Floor(y / (font?.GetHeight() ?? size))); return 0; }, change: false);
        }
    }

    internal static unsafe int CPdfPage_ComboBoxCollapse(CPdfPage* page, CPdfWidgetAnnotation* widget)
    {
        PdfDictionary w = AnnotationOf(widget);
        if (w == null)
            return -999;
        if (FieldType(FieldOf(w)) != "/Ch" || (FieldFlags(FieldOf(w)) & ComboFlag) == 0)
            return -996;
        DocumentOf(w).ExpandedCombos.Remove(w);
        return 0;
    }
}
