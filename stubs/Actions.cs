// Stand-in for the SDK's native core: the action executor that every click runs through, actions,
// their destinations and file specifications, and action sequences, built on PDFsharp.
using System;
using System.Collections.Generic;
using System.Text;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;

internal sealed partial class NativeDocument
{
    /// <summary>
    /// The page the viewer shows: set by going to a page, the base of NextPage and PrevPage.
    /// </summary>
    public int CurrentPage;
}

/// <summary>
/// The one action executor of the stand-in: outline items, links and widgets run their actions through it.
/// </summary>
internal static partial class ActionExecutor
{
    internal static PdfItem Deref(PdfItem item) => item is PdfReference reference ? reference.Value : item;

    /// <summary>
    /// Runs the action dictionary, then its /Next chain, in the document; stops at the first error.
    /// </summary>
    internal static int Run(NativeDocument document, PdfDictionary action)
    {
        int code = 0;
        switch (action.Elements.GetName("/S"))
        {
            case "/GoTo":
                code = GoTo(document, action.Elements["/D"], action);
                break;
            case "/JavaScript":
                object eventValue = null;
                code = ScriptEngine.Run(document, Script(Deref(action.Elements["/JS"])), ref eventValue);
                break;
            case "/Named" when Named(document, action.Elements.GetName("/N")):
                break;
            case "/ResetForm":
                code = ResetForm(document, action);
                break;
            default:
                Exec(document, action);
                break;
        }
        PdfItem next = Deref(action.Elements["/Next"]);
        IEnumerable<PdfItem> chain = next is PdfArray array ? array.Elements : new[] { next };
        foreach (PdfItem item in chain)
        {
            if (code != 0 && code != -984)
                return code;
            if (Deref(item) is PdfDictionary nextAction)
                code = Run(document, nextAction);
        }
        return code;
    }

    /// <summary>
    /// Goes to the page of the destination (an explicit one, or a name in /Dests or the /Names tree);
    /// a GoTo action whose destination is no page of the document goes to the host's Exec.
    /// </summary>
    internal static int GoTo(NativeDocument document, PdfItem destination, PdfDictionary action)
    {
        PdfDictionary catalog = document.Pdf.Internals.Catalog;
        PdfItem target = Deref(destination);
        if (target is PdfName name)
            target = Deref(catalog.Elements.GetDictionary("/Dests")?.Elements[name.Value]);
        else if (target is PdfString text)
            target = Deref(FindName(catalog.Elements.GetDictionary("/Names")?.Elements.GetDictionary("/Dests"), text.Value));
        if (target is PdfDictionary withD)
            target = Deref(withD.Elements["/D"]);
        if (target is PdfArray explicitDestination && explicitDestination.Elements.Count > 0 && explicitDestination.Elements[0] is PdfReference page)
        {
            for (int i = 0; i < document.Pdf.PageCount; i++)
            {
                if (document.Pdf.Pages[i].Reference == page)
                    return GoToPage(document, i);
            }
        }
        if (action == null)
            return -999;
        Exec(document, action);
        return 0;
    }

    private static PdfItem FindName(PdfDictionary node, string key)
    {
        PdfArray names = node?.Elements.GetArray("/Names");
        for (int i = 0; names != null && i + 1 < names.Elements.Count; i += 2)
        {
            if (Deref(names.Elements[i]) is PdfString name && name.Value == key)
                return names.Elements[i + 1];
        }
        foreach (PdfItem kid in (IEnumerable<PdfItem>)node?.Elements.GetArray("/Kids")?.Elements ?? System.Array.Empty<PdfItem>())
        {
            PdfItem found = FindName(Deref(kid) as PdfDictionary, key);
            if (found != null)
                return found;
        }
        return null;
    }

    private static int GoToPage(NativeDocument document, int page)
    {
        document.CurrentPage = page;
        document.Host.OnGoToPage(page);
        return 0;
    }

    /// <summary>
    /// Page moves relative to the current page and Print; false for the names that go to Exec.
    /// </summary>
    private static bool Named(NativeDocument document, string name)
    {
        int last = document.Pdf.PageCount - 1;
        switch (name)
        {
            case "/NextPage":
                GoToPage(document, Math.Min(document.CurrentPage + 1, last));
                return true;
            case "/PrevPage":
                GoToPage(document, Math.Max(document.CurrentPage - 1, 0));
                return true;
            case "/FirstPage":
                GoToPage(document, 0);
                return true;
            case "/LastPage":
                GoToPage(document, last);
                return true;
            case "/Print":
                document.Host.OnPrint(true, 0, last, true, false, false, false, true);
                return true;
        }
        return false;
    }

    private static string Script(PdfItem script)
    {
        if (script is PdfString text)
            return text.Value;
        byte[] bytes = (script as PdfDictionary)?.Stream?.UnfilteredValue ?? System.Array.Empty<byte>();
        return bytes.Length > 1 && bytes[0] == 0xFE && bytes[1] == 0xFF ? Encoding.BigEndianUnicode.GetString(bytes, 2, bytes.Length - 2) : Encoding.Latin1.GetString(bytes);
    }

    /// <summary>
    /// Hands the action, wrapped as its subclass, to the host.
    /// </summary>
    private static unsafe void Exec(NativeDocument document, PdfDictionary action)
    {
        document.Host.OnExec(PDF.Action.Create(Module1.NativeOf<CPdfAction>(action)));
    }

    /// <summary>
    /// Resets the fields of /Fields (with their kids; with bit 1 of /Flags all but them; without
    /// /Fields all fields) to their defaults: /V from /DV, and a widget's /AS to that state or /Off
    /// (its page is told when that changes it).
    /// </summary>
    private static int ResetForm(NativeDocument document, PdfDictionary action)
    {
        Module1.ValueChanging(document);
        int code = document.Change();
        if (code != 0)
            return code;
        PdfDocument pdf = document.Pdf;
        PdfArray fields = Deref(action.Elements["/Fields"]) as PdfArray;
        List<object> listed = null;
        if (fields != null)
        {
            listed = new List<object>();
            foreach (PdfItem field in fields.Elements)
                listed.Add(Deref(field) is PdfString name ? name.Value : Deref(field));
        }
        bool exclude = (action.Elements.GetInteger("/Flags") & 1) != 0;
        PdfDictionary form = pdf.Internals.Catalog.Elements.GetDictionary("/AcroForm");
        ResetFields(form?.Elements.GetArray("/Fields"), null, listed, exclude, false, null);
        return 0;
    }

    internal static void ResetFields(PdfArray kids, string parentName, List<object> listed, bool exclude, bool inList, PdfItem parentValue)
    {
        if (kids == null)
            return;
        foreach (PdfItem kid in kids.Elements)
        {
            if (Deref(kid) is not PdfDictionary field)
                continue;
            string name = field.Elements.GetString("/T");
            name = parentName == null ? name : name.Length == 0 ? parentName : parentName + "." + name;
            bool isListed = inList || (listed != null && (listed.Contains(field) || listed.Contains(name)));
            bool reset = listed == null || isListed != exclude;
            if (reset && field.Elements["/DV"] != null)
                field.Elements["/V"] = field.Elements["/DV"];
            else if (reset)
                field.Elements.Remove("/V");
            PdfItem value = field.Elements["/V"] ?? parentValue;
            if (reset && field.Elements["/AS"] != null)
            {
                bool on = Deref(value) is PdfName state && field.Elements.GetDictionary("/AP")?.Elements.GetDictionary("/N")?.Elements.ContainsKey(state.Value) == true;
                string before = field.Elements.GetName("/AS");
                field.Elements.SetName("/AS", on ? ((PdfName)Deref(value)).Value : "/Off");
                PdfPage page = before == field.Elements.GetName("/AS") ? null : AnnotationSupport.PageOf(field);
                if (page != null)
                    AnnotationSupport.Notify(page, field, 1, false);
            }
            ResetFields(field.Elements.GetArray("/Kids"), name, listed, exclude, isListed, value);
        }
    }
}

internal partial class Module1
{
    internal static unsafe CPdfAction.TType CPdfAction_GetType(CPdfAction* action)
    {
        string name = StateOf<PdfDictionary>(action).Elements.GetName("/S");
        return Enum.TryParse(name.TrimStart('/'), out CPdfAction.TType type) ? type : CPdfAction.TType.Unknown;
    }

    /// <summary>
    /// The destination (/D) of a GoTo action, its type written at offset 0; null without one.
    /// </summary>
    internal static unsafe CPdfDestination* CPdfActionGoTo_GetDestination(CPdfAction* action)
    {
        PdfItem target = ActionExecutor.Deref(StateOf<PdfDictionary>(action).Elements["/D"]);
        if (target == null)
            return null;
        var type = CPdfDestination.TType.Undefined;
        if (target is PdfName || target is PdfString)
            type = CPdfDestination.TType.Named;
        else if (target is PdfArray array && array.Elements.Count > 1 && array.Elements[1] is PdfName name && Enum.TryParse(name.Value.Substring(1), out CPdfDestination.TType parsed))
            type = parsed;
        CPdfDestination* destination = NativeOf<CPdfDestination>(target);
        *(int*)destination = (int)type;
        return destination;
    }

    /// <summary>
    /// The file specification (/F) of a Launch action (a plain file name as a specification
    /// dictionary), and the action's document; null without one.
    /// </summary>
    internal static unsafe CPdfFileSpecification* CPdfActionLaunch_GetFileSpecification(CPdfAction* action, CPdfDocument** document)
    {
        PdfDictionary launch = StateOf<PdfDictionary>(action);
        PdfItem file = ActionExecutor.Deref(launch.Elements["/F"]);
        if (file is PdfString name)
        {
            var specification = new PdfDictionary(launch.Owner);
            specification.Elements["/F"] = name;
            file = specification;
        }
        *document = FindNative<CPdfDocument>(NativeDocument.Of(launch.Owner));
        return file is PdfDictionary dictionary ? NativeOf<CPdfFileSpecification>(dictionary) : null;
    }

    /// <summary>
    /// An action sequence: the list of its action dictionaries, on the memory the caller allocated.
    /// </summary>
    internal static unsafe CPdfActionSequence* CPdfActionSequence_Construct(CPdfActionSequence* memory)
    {
        Attach(memory, new List<PdfDictionary>());
        return memory;
    }

    internal static unsafe int CPdfActionSequence_AddAction(CPdfActionSequence* sequence, CPdfAction* action, bool reserved)
    {
        return CPdfActionSequence_InsertAction(sequence, (ulong)StateOf<List<PdfDictionary>>(sequence).Count, action);
    }

    internal static unsafe int CPdfActionSequence_InsertAction(CPdfActionSequence* sequence, ulong index, CPdfAction* actionPointer)
    {
        List<PdfDictionary> actions = StateOf<List<PdfDictionary>>(sequence);
        PdfDictionary action = StateOf<PdfDictionary>(actionPointer);
        if (action == null || index > (ulong)actions.Count)
            return -996;
        actions.Insert((int)index, action);
        return 0;
    }

    internal static unsafe void CPdfActionSequence_RemoveAction(CPdfActionSequence* sequence, ulong index)
    {
        List<PdfDictionary> actions = StateOf<List<PdfDictionary>>(sequence);
        if (index < (ulong)actions.Count)
            actions.RemoveAt((int)index);
    }

    internal static unsafe void CPdfActionSequence_Reset(CPdfActionSequence* sequence)
    {
        StateOf<List<PdfDictionary>>(sequence).Clear();
    }

    /// <summary>
    /// One action that runs the sequence: a copy of the first action whose /Next runs its own /Next,
    /// then the other actions; null for an empty sequence.
    /// </summary>
    internal static unsafe CPdfAction* CPdfActionSequence_CreateCompositeAction(CPdfActionSequence* sequence, CPdfDocument* document)
    {
        List<PdfDictionary> actions = StateOf<List<PdfDictionary>>(sequence);
        PdfDocument pdf = NativeDocument.Of(document).Pdf;
        if (actions.Count == 0)
            return null;
        var first = new PdfDictionary(pdf);
        foreach (KeyValuePair<string, PdfItem> element in actions[0].Elements)
            first.Elements[element.Key] = element.Value;
        var next = new PdfArray(pdf);
        PdfItem own = actions[0].Elements["/Next"];
        if (ActionExecutor.Deref(own) is PdfArray chain)
        {
            foreach (PdfItem item in chain.Elements)
                next.Elements.Add(item);
        }
        else if (own != null)
        {
            next.Elements.Add(own);
        }
        for (int i = 1; i < actions.Count; i++)
            next.Elements.Add(actions[i]);
        if (next.Elements.Count > 0)
            first.Elements["/Next"] = next;
        return NativeOf<CPdfAction>(first);
    }
}
