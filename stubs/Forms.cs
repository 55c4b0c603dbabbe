// Stand-in for the SDK's native core: the document's form (its /AcroForm), its form fields (the field
// dictionaries of the AcroForm) and rich text styles, built on PDFsharp.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using PdfSharp.Pdf;

/// <summary>
/// The state of a native rich text style: the values set, each with its unit.
/// </summary>
internal sealed class NativeRichTextStyle
{
    private static readonly Regex FontSizeOperand = new Regex(@"[-+.\d]+(\s+Tf\b)");
    /// <summary>
    /// The CSS properties of the default style string (/DS) for the values that reach no /DA or /Q, by the name
    /// of their setter; the units as CSS writes them, by CPdfRichTextStyle.Unit (automatic: a bare number).
    /// </summary>
    private static readonly Dictionary<string, string> CssProperties = new Dictionary<string, string>
    {
        ["FontStretch"] = "font-stretch", ["FontHorizontalScaleXfa"] = "xfa-font-horizontal-scale", ["LetterSpacing"] = "letter-spacing",
        ["BaselineOffset"] = "vertical-align", ["LineHeight"] = "line-height", ["MarginTop"] = "margin-top",
        ["MarginRight"] = "margin-right", ["MarginBottom"] = "margin-bottom", ["MarginLeft"] = "margin-left",
    };
    private static readonly string[] CssUnits = { "pt", "%", "" };

    /// <summary>
    /// The values set, by the name of their setter.
    /// </summary>
    public readonly Dictionary<string, (double Value, CPdfRichTextStyle.Unit Unit)> Values = new Dictionary<string, (double Value, CPdfRichTextStyle.Unit Unit)>();
    public CPdfRichTextStyle.TAlign? Align;
    public bool? Italic;

    public void Clear()
    {
        Values.Clear();
        Align = null;
        Italic = null;
    }

    /// <summary>
    /// Writes the style to the default appearance of a field or annotation: a font size in points to the
    /// size operand of the Tf in /DA (based on <paramref name="appearance"/>, the /DA it has or inherits), the
    /// alignment to /Q (which has no value for justified text), the other values to /DS. What the style does not
    /// set stays as it is.
    /// </summary>
    public void WriteTo(PdfDictionary dictionary, string appearance)
    {
        if (Values.TryGetValue("FontSize", out var size) && size.Unit == CPdfRichTextStyle.Unit.Points)
        {
            string da = string.IsNullOrEmpty(appearance) ? "/Helv 0 Tf 0 g" : appearance;
            string number = size.Value.ToString("0.###", CultureInfo.InvariantCulture);
            da = FontSizeOperand.IsMatch(da) ? FontSizeOperand.Replace(da, number + "$1", 1) : "/Helv " + number + " Tf " + da;
            dictionary.Elements.SetString("/DA", da);
        }
        if (Align != null && Align != CPdfRichTextStyle.TAlign.Justify)
            dictionary.Elements.SetInteger("/Q", (int)Align);
        string css = Italic == null ? "" : Italic.Value ? "font-style:italic" : "font-style:normal";
        foreach (var property in CssProperties.Where(p => Values.ContainsKey(p.Key)))
            css += ";" + property.Value + ":" + AnnotationSupport.Number(Values[property.Key].Value) + CssUnits[(int)Values[property.Key].Unit];
        SetCss(dictionary, css);
    }

    /// <summary>
    /// Reads the values that the default style string (/DS) declares.
    /// </summary>
    public void ReadCss(string ds)
    {
        Dictionary<string, string> css = Declarations(ds);
        if (css.TryGetValue("font-style", out string style))
            Italic = style == "italic";
        foreach (var property in CssProperties)
        {
            int unit = css.TryGetValue(property.Value, out string value) ? Array.FindIndex(CssUnits, value.EndsWith) : -1;
            if (unit >= 0 && double.TryParse(value.Substring(0, value.Length - CssUnits[unit].Length), NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
                Values[property.Key] = (number, (CPdfRichTextStyle.Unit)unit);
        }
    }

    /// <summary>
    /// The declarations (property, value) of a CSS declaration list, in order.
    /// </summary>
    private static Dictionary<string, string> Declarations(string css)
    {
        Dictionary<string, string> declarations = new Dictionary<string, string>();
        foreach (string declaration in (css ?? "").Split(';'))
        {
            int colon = declaration.IndexOf(':');
            if (colon > 0)
                declarations[declaration.Substring(0, colon).Trim()] = declaration.Substring(colon + 1).Trim();
        }
        return declarations;
    }

    /// <summary>
    /// Puts the declarations of <paramref name="css"/> into the dictionary's /DS in place of those of the same
    /// properties, keeping the others that it holds.
    /// </summary>
    public static void SetCss(PdfDictionary dictionary, string css)
    {
        Dictionary<string, string> declarations = Declarations(css), ds = Declarations(dictionary.Elements.GetString("/DS"));
        if (declarations.Count == 0)
            return;
        foreach (var declaration in declarations)
            ds[declaration.Key] = declaration.Value;
        dictionary.Elements.SetString("/DS", string.Join(";", ds.Select(d => d.Key + ":" + d.Value)));
    }
}

internal partial class Module1
{
    internal static unsafe CPdfRichTextStyle* CPdfRichTextStyle_Construct(CPdfRichTextStyle* style)
    {
        Attach(style, new NativeRichTextStyle());
        return style;
    }

    internal static unsafe void CPdfRichTextStyle_Reset(CPdfRichTextStyle* style)
    {
        StateOf<NativeRichTextStyle>(style)?.Clear();
    }

    /// <summary>
    /// Copies the values of <paramref name="source"/>; with <paramref name="keepSet"/> the values already set
    /// stay, so only the unset ones are taken.
    /// </summary>
    internal static unsafe int CPdfRichTextStyle_CopyFrom(CPdfRichTextStyle* style, CPdfRichTextStyle* source, bool keepSet)
    {
        NativeRichTextStyle target = StateOf<NativeRichTextStyle>(style), from = StateOf<NativeRichTextStyle>(source);
        if (target == null || from == null)
            return -999;
        if (!keepSet)
            target.Clear();
        foreach (var value in from.Values)
            target.Values.TryAdd(value.Key, value.Value);
        target.Align ??= from.Align;
        target.Italic ??= from.Italic;
        return 0;
    }

    internal static unsafe int CPdfRichTextStyle_MergeWith(CPdfRichTextStyle* style, CPdfRichTextStyle* baseStyle) => CPdfRichTextStyle_CopyFrom(style, baseStyle, true);

    private static unsafe int SetStyleValue(CPdfRichTextStyle* style, string name, double value, CPdfRichTextStyle.Unit unit)
    {
        NativeRichTextStyle state = StateOf<NativeRichTextStyle>(style);
        if (state == null)
            return -999;
        if (!double.IsFinite(value) || !Enum.IsDefined(unit))
            return -996;
        state.Values[name] = (value, unit);
        return 0;
    }

    internal static unsafe int CPdfRichTextStyle_SetFontSize(CPdfRichTextStyle* style, double size, CPdfRichTextStyle.Unit unit) => SetStyleValue(style, "FontSize", size, unit);
    internal static unsafe int CPdfRichTextStyle_SetFontStretch(CPdfRichTextStyle* style, double stretch, CPdfRichTextStyle.Unit unit) => SetStyleValue(style, "FontStretch", stretch, unit);
    internal static unsafe int CPdfRichTextStyle_SetFontHorizontalScaleXfa(CPdfRichTextStyle* style, double scale, CPdfRichTextStyle.Unit unit) => SetStyleValue(style, "FontHorizontalScaleXfa", scale, unit);
    internal static unsafe int CPdfRichTextStyle_SetLetterSpacing(CPdfRichTextStyle* style, double spacing, CPdfRichTextStyle.Unit unit) => SetStyleValue(style, "LetterSpacing", spacing, unit);
    internal static unsafe int CPdfRichTextStyle_SetBaselineOffset(CPdfRichTextStyle* style, double offset, CPdfRichTextStyle.Unit unit) => SetStyleValue(style, "BaselineOffset", offset, unit);
    internal static unsafe int CPdfRichTextStyle_SetLineHeight_(CPdfRichTextStyle* style, double height, CPdfRichTextStyle.Unit unit) => SetStyleValue(style, "LineHeight", height, unit);
    internal static unsafe int CPdfRichTextStyle_SetMarginTop(CPdfRichTextStyle* style, double margin, CPdfRichTextStyle.Unit unit) => SetStyleValue(style, "MarginTop", margin, unit);
    internal static unsafe int CPdfRichTextStyle_SetMarginBottom(CPdfRichTextStyle* style, double margin, CPdfRichTextStyle.Unit unit) => SetStyleValue(style, "MarginBottom", margin, unit);
    internal static unsafe int CPdfRichTextStyle_SetMarginLeft(CPdfRichTextStyle* style, double margin, CPdfRichTextStyle.Unit unit) => SetStyleValue(style, "MarginLeft", margin, unit);
    internal static unsafe int CPdfRichTextStyle_SetMarginRight(CPdfRichTextStyle* style, double margin, CPdfRichTextStyle.Unit unit) => SetStyleValue(style, "MarginRight", margin, unit);

    internal static unsafe int CPdfRichTextStyle_SetTextAlign(CPdfRichTextStyle* style, CPdfRichTextStyle.TAlign align)
    {
        NativeRichTextStyle state = StateOf<NativeRichTextStyle>(style);
        if (state == null)
            return -999;
        if (!Enum.IsDefined(align))
            return -996;
        state.Align = align;
        return 0;
    }

    internal static unsafe void CPdfRichTextStyle_SetFontStyleItalic(CPdfRichTextStyle* style, bool italic)
    {
        NativeRichTextStyle state = StateOf<NativeRichTextStyle>(style);
        if (state != null)
            state.Italic = italic;
    }
}

internal static partial class NativeMethods
{
    /// <summary>
    /// The document's form, its /AcroForm; null when it has none.
    /// </summary>
    internal static unsafe CPdfForm* _PdfForm(CPdfDocument* document)
    {
        return Module1.NativeOf<CPdfForm>(NativeDocument.Of(document)?.Pdf?.Internals.Catalog.Elements.GetDictionary("/AcroForm"));
    }
}

internal partial class Module1
{
    /// <summary>
    /// The fields of the array and of their /Kids, with their fully qualified names; kids without a name
    /// (widgets) are no fields.
    /// </summary>
    private static void CollectFields(PdfArray array, string parentName, List<KeyValuePair<string, PdfDictionary>> fields)
    {
        for (int i = 0; i < (array?.Elements.Count ?? 0); i++)
        {
            PdfDictionary field = array.Elements.GetDictionary(i);
            string partialName = field?.Elements.GetString("/T");
            if (string.IsNullOrEmpty(partialName))
                continue;
            string name = parentName == null ? partialName : parentName + "." + partialName;
            fields.Add(new KeyValuePair<string, PdfDictionary>(name, field));
            CollectFields(field.Elements.GetArray("/Kids"), name, fields);
        }
    }

    private static List<KeyValuePair<string, PdfDictionary>> FieldsOf(PdfDictionary acroForm)
    {
        var fields = new List<KeyValuePair<string, PdfDictionary>>();
        CollectFields(acroForm.Elements.GetArray("/Fields"), null, fields);
        return fields;
    }

    /// <summary>
    /// The field or its nearest ancestor that holds the key: where an inheritable field entry comes from.
    /// </summary>
    private static PdfDictionary Holder(PdfDictionary field, string key)
    {
        while (field != null && !field.Elements.ContainsKey(key))
            field = field.Elements.GetDictionary("/Parent");
        return field;
    }

    /// <summary>
    /// Tells the pages of the field's widgets (the field itself when merged with one, its kids) that they changed.
    /// </summary>
    private static void FieldChanged(PdfDictionary field)
    {
        foreach (PdfDictionary widget in WidgetsOf(field))
        {
            PdfPage page = AnnotationSupport.PageOf(widget);
            if (page != null)
                AnnotationSupport.Notify(page, widget, 1, false);
        }
    }

    private static int FieldFlags(PdfDictionary field) => Holder(field, "/Ff")?.Elements.GetInteger("/Ff") ?? 0;

    private static PdfDictionary AcroFormOf(PdfDictionary field) => field.Owner?.Internals.Catalog.Elements.GetDictionary("/AcroForm");

    internal static unsafe bool CPdfForm_GetIsEmpty(CPdfForm* form)
    {
        PdfArray fields = StateOf<PdfDictionary>(form)?.Elements.GetArray("/Fields");
        return fields == null || fields.Elements.Count == 0;
    }

    /// <summary>
    /// The form's field of type <paramref name="type"/> (/FT) with the fully qualified name, added as a new
    /// top-level field when the form has none of that name (a null name: a unique one, Field1, Field2 ...); a
    /// field of that name of another type is a bad argument.
    /// </summary>
    internal static unsafe int CPdfForm_AddField(CPdfForm* form, string type, string name, CPdfFormField** result)
    {
        PdfDictionary acroForm = StateOf<PdfDictionary>(form);
        if (acroForm == null)
            return -999;
        if (type == null)
            return -996;
        List<KeyValuePair<string, PdfDictionary>> fields = FieldsOf(acroForm);
        for (int n = 1; name == null; n++)
        {
            if (!fields.Exists(field => field.Key == "Field" + n))
                name = "Field" + n;
        }
        PdfDictionary found = fields.Find(field => field.Key == name).Value;
        if (found == null)
        {
            int code = NativeDocument.Of(acroForm.Owner).Change();
            if (code != 0)
                return code;
            PdfDocument pdf = acroForm.Owner;
            found = new PdfDictionary(pdf);
            pdf.Internals.AddObject(found);
            found.Elements.SetName("/FT", type);
            found.Elements.SetString("/T", name);
            PdfArray array = acroForm.Elements.GetArray("/Fields");
            if (array == null)
                acroForm.Elements["/Fields"] = array = new PdfArray(pdf);
            array.Elements.Add(found.Reference);
            if (type == "/Sig")
                NativeDocument.Of(pdf)?.ObserverTarget?.RaiseSignaturesChanged();
        }
        else if (Holder(found, "/FT")?.Elements.GetName("/FT") != type)
        {
            return -996;
        }
        *result = NativeOf<CPdfFormField>(found);
        return 0;
    }

    /// <summary>
    /// Takes the field out of the form (of its parent's /Kids or the /Fields), and its widgets (the field
    /// itself when merged with one, or those of its descendants) off their pages.
    /// </summary>
    internal static unsafe int CPdfForm_RemoveField(CPdfForm* form, CPdfFormField* field)
    {
        PdfDictionary acroForm = StateOf<PdfDictionary>(form), removed = StateOf<PdfDictionary>(field);
        if (acroForm == null || removed == null)
            return -999;
        PdfDictionary parent = removed.Elements.GetDictionary("/Parent");
        PdfArray siblings = parent == null ? acroForm.Elements.GetArray("/Fields") : parent.Elements.GetArray("/Kids");
        int index = (siblings?.Elements.Count ?? 0) - 1;
        while (index >= 0 && siblings.Elements.GetDictionary(index) != removed)
            index--;
        if (index < 0)
            return -999;
        NativeDocument document = NativeDocument.Of(acroForm.Owner);
        int code = document.Change();
        if (code != 0)
            return code;
        siblings.Elements.RemoveAt(index);
        if (Holder(removed, "/FT")?.Elements.GetName("/FT") == "/Sig")
            NativeDocument.Of(acroForm.Owner)?.ObserverTarget?.RaiseSignaturesChanged();
        foreach (PdfPage page in acroForm.Owner.Pages)
        {
            PdfArray annotations = page.Elements.GetArray("/Annots");
            for (int i = (annotations?.Elements.Count ?? 0) - 1; i >= 0; i--)
            {
                for (PdfDictionary item = annotations.Elements.GetDictionary(i); item != null; item = item.Elements.GetDictionary("/Parent"))
                {
                    if (item == removed)
                    {
                        PdfDictionary widget = annotations.Elements.GetDictionary(i);
                        annotations.Elements.RemoveAt(i);
                        if (document.FocusedAnnotation == widget)
                            document.FocusedAnnotation = null;
                        AnnotationSupport.Notify(page, widget, 2, false);
                        break;
                    }
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Makes every field of the form read-only.
    /// </summary>
    internal static unsafe int CPdfForm_Lock(CPdfForm* form)
    {
        PdfDictionary acroForm = StateOf<PdfDictionary>(form);
        if (acroForm == null)
            return -999;
        int code = NativeDocument.Of(acroForm.Owner).Change();
        if (code != 0)
            return code;
        foreach (var field in FieldsOf(acroForm))
        {
            field.Value.Elements.SetInteger("/Ff", FieldFlags(field.Value) | 1);
            FieldChanged(field.Value);
        }
        return 0;
    }

    /// <summary>
    /// The bits of the mask that the field's flags (/Ff, inheritable) have set.
    /// </summary>
    internal static unsafe int CPdfFormField_IsFlag(CPdfFormField* field, int mask)
    {
        PdfDictionary state = StateOf<PdfDictionary>(field);
        return state == null ? -999 : FieldFlags(state) & mask;
    }

    /// <summary>
    /// Sets the bits of the mask in the field's own /Ff to those of the value.
    /// </summary>
    internal static unsafe int CPdfFormField_SetFlag(CPdfFormField* field, int mask, int value)
    {
        PdfDictionary state = StateOf<PdfDictionary>(field);
        if (state == null)
            return -999;
        int code = NativeDocument.Of(state.Owner).Change();
        if (code != 0)
            return code;
        state.Elements.SetInteger("/Ff", (FieldFlags(state) & ~mask) | (value & mask));
        FieldChanged(state);
        return 0;
    }

    internal static unsafe int CPdfTextFormField_GetMaxLength(CPdfTextFormField* field)
    {
        PdfDictionary state = StateOf<PdfDictionary>(field);
        return state == null ? -999 : Holder(state, "/MaxLen")?.Elements.GetInteger("/MaxLen") ?? 0;
    }

    internal static unsafe void CPdfTextFormField_SetMaxLength(CPdfTextFormField* field, int length)
    {
        PdfDictionary state = StateOf<PdfDictionary>(field);
        if (state == null || AnnotationSupport.Reported(state, NativeDocument.Of(state.Owner).Change()) != 0)
            return;
        state.Elements.SetInteger("/MaxLen", length);
        FieldChanged(state);
    }

    /// <summary>
    /// The field's quadding (/Q, inheritable, else the form's): 0 left, 1 centered, 2 right.
    /// </summary>
    internal static unsafe int CPdfFormField_GetTextAlignment(CPdfFormField* field)
    {
        PdfDictionary state = StateOf<PdfDictionary>(field);
        if (state == null)
            return -999;
        return (Holder(state, "/Q") ?? AcroFormOf(state))?.Elements.GetInteger("/Q") ?? 0;
    }

    internal static unsafe int CPdfFormField_SetTextAlignment(CPdfFormField* field, int alignment)
    {
        PdfDictionary state = StateOf<PdfDictionary>(field);
        if (state == null)
            return -999;
        if (alignment < 0 || alignment > 2)
            return -996;
        int code = NativeDocument.Of(state.Owner).Change();
        if (code != 0)
            return code;
        state.Elements.SetInteger("/Q", alignment);
        FieldChanged(state);
        return 0;
    }

    /// <summary>
    /// Writes the style to the field's /DA (based on the /DA it has or inherits, else the form's) and /Q.
    /// </summary>
    internal static unsafe void CPdfFormField_SetStyle(CPdfFormField* field, CPdfRichTextStyle* style)
    {
        PdfDictionary state = StateOf<PdfDictionary>(field);
        NativeRichTextStyle richTextStyle = StateOf<NativeRichTextStyle>(style);
        if (state != null && richTextStyle != null && AnnotationSupport.Reported(state, NativeDocument.Of(state.Owner).Change()) == 0)
        {
            richTextStyle.WriteTo(state, (Holder(state, "/DA") ?? AcroFormOf(state))?.Elements.GetString("/DA"));
            FieldChanged(state);
        }
    }

    /// <summary>
    /// Resets the field (with its kids) to its default value, as a reset-form action does.
    /// </summary>
    internal static unsafe int CPdfFormField_ResetValue(CPdfFormField* field)
    {
        PdfDictionary state = StateOf<PdfDictionary>(field);
        if (state == null)
            return -999;
        ValueChanging(NativeDocument.Of(state.Owner));
        int code = NativeDocument.Of(state.Owner).Change();
        if (code == 0)
            ActionExecutor.ResetFields(new PdfArray(state.Owner, state), null, null, false, false, null);
        return code;
    }

    /// <summary>
    /// Before a field value changes (a click, a reset): tells the host of the document's environment
    /// when the document cannot save its filled-in form.
    /// </summary>
    internal static unsafe void ValueChanging(NativeDocument document)
    {
        if (!NativeMethods._CanSaveWritableForm(FindNative<CPdfDocument>(document)))
            document.Host.OnCannotSaveWritable();
    }
}
