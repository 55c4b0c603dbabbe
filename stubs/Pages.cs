// Stand-in for the SDK's native core: inserting and removing pages, page labels, rotation, the
// modification and undo state, and saving as a task, built on PDFsharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.Filters;
using PdfSharp.Pdf.IO;

internal sealed partial class NativeDocument
{
    /// <summary>
    /// A state kept by PushState: the document as saved then, its pages then (the live ones, in
    /// order) and the state's user data.
    /// </summary>
    public sealed class UndoState
    {
        public byte[] Pdf;
        public List<PdfPage> Pages;
        public PdfDictionary UserData;
        /// <summary>
        /// The live objects by the numbers they have in the file, and the numbers they have in the document.
        /// </summary>
        public Dictionary<PdfObjectID, PdfObject> Objects;
        public Dictionary<PdfObjectID, PdfObjectID> Numbers;
        public bool Modified, Undoable;
        public int Id;
    }

    private static readonly FieldInfo PdfState = typeof(PdfDocument).GetField("_state", BindingFlags.NonPublic | BindingFlags.Instance);
    private static readonly PropertyInfo IrefTable = typeof(PdfDocument).GetProperty("IrefTable", BindingFlags.NonPublic | BindingFlags.Instance);
    private static readonly FieldInfo ObjectTable = IrefTable.PropertyType.GetField("_objectTable", BindingFlags.NonPublic | BindingFlags.Instance);
    private static readonly PropertyInfo MaxObjectNumber = IrefTable.PropertyType.GetProperty("MaxObjectNumber", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
    private static readonly FieldInfo ReferenceId = typeof(PdfReference).GetField("_objectID", BindingFlags.NonPublic | BindingFlags.Instance);

    private bool modified;
    public bool ModificationsDisabled;
    /// <summary>
    /// Changes made, and the count of them that the last save wrote.
    /// </summary>
    public int Changes, SavedChanges;

    /// <summary>
    /// Whether the document differs from its file; each time it is set, a change is counted.
    /// </summary>
    public bool Modified
    {
        get { return modified; }
        set { modified = value; Changes += value ? 1 : 0; }
    }
    public int StateId, LastStateId;
    public readonly List<UndoState> States = new List<UndoState>();
    /// <summary>
    /// The path and result of the last save, until _OnSaveSucceeded takes them.
    /// </summary>
    public string SavePath;
    public int SaveResult = -998;

    public List<PdfPage> PageList => Pdf.Pages.Cast<PdfPage>().ToList();

    /// <summary>
    /// Starts a change of the document: -993 while a password is needed, modifications are disabled or
    /// the document is read-only; else 0, and the document counts as modified.
    /// </summary>
    public int Change()
    {
        if (Pdf == null || ModificationsDisabled || IsReadOnly)
            return -993;
        Modified = true;
        return 0;
    }

    /// <summary>
    /// Gives the objects of a reopened document the numbers that their live objects had, and the others
    /// numbers that the live one never gave out.
    /// </summary>
    public static void Renumber(PdfDocument pdf, Dictionary<PdfObject, PdfObjectID> numbers, PdfDocument live)
    {
        object irefTable = IrefTable.GetValue(pdf);
        var objectTable = (Dictionary<PdfObjectID, PdfReference>)ObjectTable.GetValue(irefTable);
        List<PdfReference> references = objectTable.Values.ToList();
        int max = Math.Max((int)MaxObjectNumber.GetValue(IrefTable.GetValue(live)), numbers.Count == 0 ? 0 : numbers.Values.Max(id => id.ObjectNumber));
        objectTable.Clear();
        foreach (PdfReference reference in references)
        {
            PdfObjectID id = reference.Value != null && numbers.TryGetValue(reference.Value, out PdfObjectID number) ? number : new PdfObjectID(++max);
            ReferenceId.SetValue(reference, id);
            objectTable[id] = reference;
        }
        MaxObjectNumber.SetValue(irefTable, max);
    }

    /// <summary>
    /// The catalog entry that keeps every object of a kept state reachable while it is written, so that
    /// PDFsharp writes them all.
    /// </summary>
    public const string KeptObjects = "/PDF.KeptObjects";

    /// <summary>
    /// The document as a PDF file. PDFsharp saves a document only once and changes it while saving
    /// (compressed and encrypted streams, objects it cannot reach dropped and the rest numbered anew);
    /// the stand-in keeps one live document, so it puts the streams and the object numbers back and
    /// lifts PDFsharp's saved mark afterwards.
    /// </summary>
    public byte[] Serialize(Dictionary<PdfObjectID, PdfObject> written = null, bool compress = false)
    {
        KeepEncryption();
        var streams = Pdf.Internals.GetAllObjects().OfType<PdfDictionary>().Where(o => o.Stream != null)
            .Select(o => (o, o.Stream.Value, o.Elements["/Filter"])).ToList();
        // PDFsharp compresses only the content that it wrapped itself: with compress, the streams
        // that have no filter are written with Flate.
        foreach (var (o, value, filter) in streams.Where(stream => compress && stream.Item3 == null))
        {
            o.Stream.Value = Filtering.FlateDecode.Encode(value, Pdf.Options.FlateEncodeMode);
            o.Elements.SetName("/Filter", "/FlateDecode");
        }
        object irefTable = IrefTable.GetValue(Pdf);
        var objectTable = (Dictionary<PdfObjectID, PdfReference>)ObjectTable.GetValue(irefTable);
        var numbers = objectTable.Values.Select(reference => (reference, reference.ObjectID)).ToList();
        if (written != null)
            Pdf.Internals.Catalog.Elements[KeptObjects] = new PdfArray(Pdf, numbers.Select(number => (PdfItem)number.reference).ToArray());
        var output = new MemoryStream();
        try
        {
            Pdf.Save(output);
        }
        finally
        {
            Pdf.Internals.Catalog.Elements.Remove(KeptObjects);
            foreach (var (o, value, filter) in streams)
            {
                o.Stream.Value = value;
                if (filter == null)
                    o.Elements.Remove("/Filter");
                else
                    o.Elements["/Filter"] = filter;
            }
            foreach (PdfReference reference in written == null ? Enumerable.Empty<PdfReference>() : objectTable.Values)
                written[reference.ObjectID] = reference.Value;
            var added = objectTable.Values.Except(numbers.Select(number => number.reference)).ToList();
            int max = Math.Max((int)MaxObjectNumber.GetValue(irefTable), numbers.Count == 0 ? 0 : numbers.Max(number => number.ObjectID.ObjectNumber));
            objectTable.Clear();
            foreach (var (reference, id) in numbers)
            {
                ReferenceId.SetValue(reference, id);
                objectTable[id] = reference;
            }
            foreach (PdfReference reference in added)
            {
                PdfObjectID id = new PdfObjectID(++max);
                ReferenceId.SetValue(reference, id);
                objectTable[id] = reference;
            }
            MaxObjectNumber.SetValue(irefTable, max);
            int saved = (int)Enum.Parse(PdfState.FieldType, "Saved");
            PdfState.SetValue(Pdf, Enum.ToObject(PdfState.FieldType, (int)PdfState.GetValue(Pdf) & ~saved));
        }
        return output.ToArray();
    }

    /// <summary>
    /// The document as it is saved, its streams compressed with Flate; PDFsharp cannot re-encode or
    /// resample images, so the JPEG quality and image resolution of the options stay unapplied. A
    /// read-only document cannot have changed: it is saved as the file it was opened from.
    /// </summary>
    public byte[] SavedBytes()
    {
        Pdf.Options.CompressContentStreams = true;
        Pdf.Options.FlateEncodeMode = PdfFlateEncodeMode.BestCompression;
        SavedChanges = Changes;
        return IsReadOnly ? Source : Serialize(null, true);
    }

    /// <summary>
    /// Writes the saved document to the file.
    /// </summary>
    public static int Save(string file, byte[] bytes, CancellationToken cancellation, IProgress<float> progress)
    {
        try
        {
            cancellation.ThrowIfCancellationRequested();
            progress?.Report(0.5f);
            File.WriteAllBytes(file, bytes);
            progress?.Report(1f);
            return 0;
        }
        catch (UnauthorizedAccessException)
        {
            return -993;
        }
        catch (Exception)
        {
            return -997;
        }
    }

    /// <summary>
    /// After the document was opened again: the natives of its objects (pages aside) stand for the
    /// reopened objects, and what is read from the document (names, layers, layouts, the outline) is read
    /// again.
    /// </summary>
    public void Reopened(IEnumerable<(PdfObject, PdfObject)> objects)
    {
        var replaced = new Dictionary<PdfObject, PdfObject>(ReferenceEqualityComparer.Instance);
        foreach (var (before, after) in objects.SelectMany(pair => WithDirect(pair.Item1, pair.Item2)))
        {
            if (after != null && !(before is PdfPage))
                Module1.Rebind(before, after);
            if (after != null)
                replaced[before] = after;
        }
        foreach (UndoState state in States)
        {
            foreach (PdfObjectID id in state.Objects.Keys.ToList())
                state.Objects[id] = replaced.GetValueOrDefault(state.Objects[id], state.Objects[id]);
        }
        ObjectsChanged();
        ObserverTarget?.RaiseOutlineReloaded();
    }

    /// <summary>
    /// The objects of two documents read from the same file, paired by their places in it: from the
    /// catalog and the document information, through keys and indices.
    /// </summary>
    public static Dictionary<PdfObject, PdfObject> PairObjects(PdfDocument from, PdfDocument to)
    {
        // PDFsharp makes its page objects when the pages are first reached: they are made before pairing.
        foreach (PdfDocument pdf in new[] { from, to })
            pdf.Pages.Cast<PdfPage>().ToList();
        var pairs = new Dictionary<PdfObject, PdfObject>(ReferenceEqualityComparer.Instance);
        var pending = new Stack<(PdfItem, PdfItem)>();
        pending.Push((from.Internals.Catalog, to.Internals.Catalog));
        pending.Push((from.Info, to.Info));
        while (pending.Count > 0)
        {
            var (a, b) = pending.Pop();
            if (Deref(a) is not PdfObject first || Deref(b) is not PdfObject second || !pairs.TryAdd(first, second))
                continue;
            if (first is PdfDictionary dictionary && second is PdfDictionary other)
            {
                foreach (string key in dictionary.Elements.Keys)
                    pending.Push((dictionary.Elements[key], other.Elements[key]));
            }
            else if (first is PdfArray array && second is PdfArray otherArray)
            {
                for (int i = 0; i < Math.Min(array.Elements.Count, otherArray.Elements.Count); i++)
                    pending.Push((array.Elements[i], otherArray.Elements[i]));
            }
        }
        return pairs;
    }

    /// <summary>
    /// An object and its reopened one, then their direct dictionaries and arrays, paired by key or index.
    /// </summary>
    private static IEnumerable<(PdfObject, PdfObject)> WithDirect(PdfObject before, PdfObject after)
    {
        yield return (before, after);
        IEnumerable<(PdfItem, PdfItem)> children = before is PdfDictionary dictionary && after is PdfDictionary other
            ? dictionary.Elements.Keys.Select(key => (dictionary.Elements[key], other.Elements[key]))
            : before is PdfArray array && after is PdfArray otherArray
            ? array.Elements.Zip(otherArray.Elements, (item, otherItem) => (item, otherItem))
            : Enumerable.Empty<(PdfItem, PdfItem)>();
        foreach (var (child, otherChild) in children)
        {
            if (child is PdfObject { Reference: null } direct && otherChild is PdfObject { Reference: null } otherDirect)
            {
                foreach (var pair in WithDirect(direct, otherDirect))
                    yield return pair;
            }
        }
    }

    /// <summary>
    /// Moves the native page, the page observers and the kept states of a page to the page that
    /// replaces it.
    /// </summary>
    public void Rebind(PdfPage page, PdfPage replacement)
    {
        if (PageObservers.Remove(page, out List<nint> observers))
            PageObservers[replacement] = observers;
        Module1.Rebind(page, replacement);
        foreach (UndoState state in States)
        {
            int index = state.Pages.IndexOf(page);
            if (index >= 0)
                state.Pages[index] = replacement;
        }
    }

    /// <summary>
    /// The catalog's /PageLabels number tree as first page -> label dictionary, null without one.
    /// </summary>
    public SortedDictionary<int, PdfDictionary> ReadLabels()
    {
        PdfDictionary tree = Pdf.Internals.Catalog.Elements.GetDictionary("/PageLabels");
        if (tree == null)
            return null;
        var labels = new SortedDictionary<int, PdfDictionary>();
        ReadLabels(tree, labels);
        return labels;
    }

    private void ReadLabels(PdfDictionary node, SortedDictionary<int, PdfDictionary> labels)
    {
        PdfArray nums = node.Elements.GetArray("/Nums"), kids = node.Elements.GetArray("/Kids");
        for (int i = 0; nums != null && i + 1 < nums.Elements.Count; i += 2)
            labels[nums.Elements.GetInteger(i)] = nums.Elements.GetDictionary(i + 1) ?? new PdfDictionary(Pdf);
        for (int i = 0; kids != null && i < kids.Elements.Count; i++)
            ReadLabels(kids.Elements.GetDictionary(i), labels);
    }

    /// <summary>
    /// Writes the labels as one flat number tree and tells the observer.
    /// </summary>
    public void WriteLabels(SortedDictionary<int, PdfDictionary> labels, int from, int to)
    {
        var nums = new PdfArray(Pdf);
        foreach (var label in labels)
        {
            nums.Elements.Add(new PdfInteger(label.Key));
            nums.Elements.Add(label.Value);
        }
        var tree = new PdfDictionary(Pdf);
        tree.Elements["/Nums"] = nums;
        Pdf.Internals.Catalog.Elements["/PageLabels"] = tree;
        ObserverTarget?.RaisePageLabelsChanged(new PDF.PageRangeEventArgs(from, to));
    }

    /// <summary>
    /// The label range that page is in (its first page and dictionary; a null dictionary if none).
    /// </summary>
    public static KeyValuePair<int, PdfDictionary> Covering(SortedDictionary<int, PdfDictionary> labels, int page) => labels.LastOrDefault(l => l.Key <= page);

    /// <summary>
    /// The style of a label: /S D, R, r, A, a; none (or no label) is NoLabels.
    /// </summary>
    public static int StyleOf(PdfDictionary label)
    {
        string style = label?.Elements.GetName("/S");
        return style is { Length: 2 } ? "DRrAa".IndexOf(style[1]) + 1 : 0;
    }

    /// <summary>
    /// A copy of the label that starts numbering the given number of pages further on.
    /// </summary>
    public static PdfDictionary Continued(PdfDictionary label, int pages)
    {
        PdfDictionary copy = label.Clone();
        copy.Elements.SetInteger("/St", (label.Elements.ContainsKey("/St") ? label.Elements.GetInteger("/St") : 1) + pages);
        return copy;
    }

    /// <summary>
    /// Tells the live pages of a page whose rotated size changed with its rotation.
    /// </summary>
    public void SetRotation(PdfPage page, int rotation)
    {
        bool turned = (page.Rotate / 90 + rotation / 90) % 2 != 0;
        page.Rotate = rotation;
        if (turned && page.MediaBox.Width != page.MediaBox.Height)
        {
            foreach (PDF.Page live in PagesOf(page))
                live.NotifySizeChanged();
        }
    }
}

internal partial class Module1
{
    /// <summary>
    /// Lets a native object stand for another state, keeping its pointer and references.
    /// </summary>
    internal static void Rebind(object state, object replacement)
    {
        lock (NativeLock)
        {
            if (!NativeByState.Remove(state, out nint pointer))
                return;
            NativeStates[pointer].State = replacement;
            NativeByState[replacement] = pointer;
        }
    }

    /// <summary>
    /// Constructs a progress listener: the memory stands for the caller's progress sink.
    /// </summary>
    internal static unsafe CPdfProgressListenerImpl* CPdfProgressListenerImpl_Construct(CPdfProgressListenerImpl* listener, IProgress<float> progress, int reserved)
    {
        if (progress != null)
            Attach(listener, progress);
        return listener;
    }

    /// <summary>
    /// Rotates the page by degrees (a multiple of 90).
    /// </summary>
    internal static unsafe int CPdfPage_Rotate(CPdfPage* page, int degrees)
    {
        PdfPage pdfPage = StateOf<PdfPage>(page);
        NativeDocument document = pdfPage == null ? null : NativeDocument.Of(pdfPage.Owner);
        if (document == null)
            return -999;
        if (degrees % 90 != 0)
            return -996;
        if (document.ModificationsDisabled || document.IsReadOnly)
            return -993;
        document.SetRotation(pdfPage, ((pdfPage.Rotate + degrees) % 360 + 360) % 360);
        document.Modified = true;
        return 0;
    }
}

internal static partial class NativeMethods
{
    /// <summary>
    /// The document and its PDF, or the code to return: -999 without a document, -993 while a
    /// password is needed or, for changes, while modifications are disabled or the document is read-only.
    /// </summary>
    private static unsafe int Editable(void* document, bool change, out NativeDocument state)
    {
        state = Module1.StateOf<NativeDocument>(document);
        return state == null ? -999 : state.Pdf == null || change && (state.ModificationsDisabled || state.IsReadOnly) ? -993 : 0;
    }

    /// <summary>
    /// Inserts count pages of the box and user unit before page position. With extend, the label
    /// range before the position covers them; otherwise they start a range without labels and the
    /// range they split goes on after them.
    /// </summary>
    internal static unsafe int _PdfInsertPages(CPdfDocument* document, int position, int count, PDF.Rect boundingBox, double userUnit, bool extend)
    {
        int code = Editable(document, true, out NativeDocument state);
        if (code != 0)
            return code;
        PdfDocument pdf = state.Pdf;
        int pages = pdf.PageCount;
        if (position < 0 || position > pages || count <= 0)
            return -996;
        for (int i = 0; i < count; i++)
        {
            PdfPage page = pdf.Pages.Insert(position + i);
            page.MediaBox = new PdfRectangle(new PdfSharp.Drawing.XPoint(boundingBox.Left, boundingBox.Bottom), new PdfSharp.Drawing.XPoint(boundingBox.Right, boundingBox.Top));
            if (userUnit != 1.0)
                page.Elements.SetReal("/UserUnit", userUnit);
        }
        state.Modified = true;
        PagesInserted(state, position, count, extend);
        return 0;
    }

    /// <summary>
    /// After count pages were inserted before page position: their labels as _PdfInsertPages gives
    /// them, and the observer hears of the labels and the pages.
    /// </summary>
    private static void PagesInserted(NativeDocument state, int position, int count, bool extend)
    {
        PdfDocument pdf = state.Pdf;
        int pages = pdf.PageCount - count;
        SortedDictionary<int, PdfDictionary> labels = state.ReadLabels();
        if (labels != null)
        {
            var moved = new SortedDictionary<int, PdfDictionary>();
            var split = labels.LastOrDefault(l => l.Key < position);
            foreach (var label in labels)
                moved[label.Key < position ? label.Key : label.Key + count] = label.Value;
            if (!extend || position == 0)
            {
                moved[position] = new PdfDictionary(pdf);
                if (split.Value != null && position < pages && !moved.ContainsKey(position + count))
                    moved[position + count] = NativeDocument.Continued(split.Value, position - split.Key);
            }
            state.WriteLabels(moved, position, pdf.PageCount - 1);
        }
        // The current page moves with the pages after the inserted ones.
        state.CurrentPage += state.CurrentPage >= position ? count : 0;
        state.ObserverTarget?.RaisePagesInserted(new PDF.PageRangeEventArgs(position, position + count - 1));
    }

    /// <summary>
    /// Removes the pages; the label ranges after them move up, and a range that began among them
    /// goes on from the first page after them.
    /// </summary>
    internal static unsafe int _PdfDeletePages(CPdfDocument* document, ulong first, ulong count)
    {
        int code = Editable(document, true, out NativeDocument state);
        if (code != 0)
            return code;
        PdfDocument pdf = state.Pdf;
        int from = (int)first, end = (int)(first + count);
        var ids = new List<PDF.ObjectId>();
        for (int i = end - 1; i >= from; i--)
        {
            PdfObjectID id = pdf.Pages[i].Reference.ObjectID;
            ids.Insert(0, new PDF.ObjectId((uint)id.ObjectNumber, (uint)id.GenerationNumber));
            pdf.Pages.RemoveAt(i);
        }
        state.Modified = true;
        SortedDictionary<int, PdfDictionary> labels = state.ReadLabels();
        if (labels != null)
        {
            var kept = new SortedDictionary<int, PdfDictionary>();
            var after = NativeDocument.Covering(labels, end);
            foreach (var label in labels.Where(l => l.Key < from || l.Key >= end))
                kept[label.Key < from ? label.Key : label.Key - (int)count] = label.Value;
            if (after.Value != null && after.Key >= from && after.Key < end && from < pdf.PageCount)
                kept[from] = NativeDocument.Continued(after.Value, end - after.Key);
            state.WriteLabels(kept, from, pdf.PageCount - 1);
        }
        // The current page moves with the pages after the removed ones; one among them goes to the first page after them.
        state.CurrentPage = Math.Max(0, Math.Min(state.CurrentPage >= end ? state.CurrentPage - (int)count : Math.Min(state.CurrentPage, from), pdf.PageCount - 1));
        state.ObserverTarget?.RaisePagesRemoved(new PDF.PageRangeIdsEventArgs(from, ids));
        return 0;
    }

    internal static unsafe CPdfPageLabels.TStyle _PageLabelStyle(CPdfDocument* document, uint page)
    {
        SortedDictionary<int, PdfDictionary> labels = Editable(document, false, out NativeDocument state) == 0 ? state.ReadLabels() : null;
        return (CPdfPageLabels.TStyle)(labels == null ? 0 : NativeDocument.StyleOf(NativeDocument.Covering(labels, (int)page).Value));
    }

    /// <summary>
    /// Pages first .. first + count - 1 (up to the last page) join the range before them if it has
    /// the style of page first, else they start a range without labels; page first + count keeps
    /// its label by a range starting there. -998 when the labels stay as they are or there are none.
    /// </summary>
    internal static unsafe int _PageLabelExtendPreceding(CPdfDocument* document, uint first, uint count)
    {
        int code = Editable(document, true, out NativeDocument state);
        if (code != 0)
            return code;
        SortedDictionary<int, PdfDictionary> labels = state.ReadLabels();
        if (labels == null)
            return -998;
        int start = (int)first, pages = state.Pdf.PageCount, last = (int)Math.Min(first + count, (uint)pages) - 1;
        var result = new SortedDictionary<int, PdfDictionary>();
        foreach (var label in labels.Where(l => l.Key < start || l.Key > last))
            result[label.Key] = label.Value;
        if (start == 0 || NativeDocument.StyleOf(NativeDocument.Covering(labels, start - 1).Value) != NativeDocument.StyleOf(NativeDocument.Covering(labels, start).Value))
            result[start] = labels.TryGetValue(start, out PdfDictionary own) && NativeDocument.StyleOf(own) == 0 ? own : new PdfDictionary(state.Pdf);
        var following = NativeDocument.Covering(labels, last + 1);
        if (last + 1 < pages && NativeDocument.Covering(result, last + 1).Value != following.Value)
            result[last + 1] = following.Value == null ? new PdfDictionary(state.Pdf) : NativeDocument.Continued(following.Value, last + 1 - following.Key);
        if (result.Count == labels.Count && result.All(l => labels.TryGetValue(l.Key, out PdfDictionary label) && label == l.Value))
            return -998;
        state.Modified = true;
        state.WriteLabels(result, start, last);
        return 0;
    }

    /// <summary>
    /// Sets every page's rotation to the value (a multiple of 90).
    /// </summary>
    internal static unsafe int _SetDocumentRotation(CPdfDocument* document, int rotation)
    {
        int code = Editable(document, true, out NativeDocument state);
        if (code != 0)
            return code;
        if (rotation % 90 != 0)
            return -996;
        foreach (PdfPage page in state.PageList)
            state.SetRotation(page, (rotation % 360 + 360) % 360);
        state.Modified = true;
        return 0;
    }

    internal static unsafe bool _PdfIsModified(CPdfDocumentBase* document) => NativeDocument.Of(document).Modified;

    internal static unsafe void _EnableModifications(CPdfDocumentBase* document) => DisableModifications(document, false);

    internal static unsafe void _DisableModifications(CPdfDocumentBase* document) => DisableModifications(document, true);

    /// <summary>
    /// Disabled modifications make the document read-only to _PdfIsReadOnly: its effective permissions
    /// change when that does.
    /// </summary>
    private static unsafe void DisableModifications(CPdfDocumentBase* document, bool disabled)
    {
        NativeDocument state = NativeDocument.Of(document);
        bool readOnly = _PdfIsReadOnly(document);
        state.ModificationsDisabled = disabled;
        if (_PdfIsReadOnly(document) != readOnly)
            state.ObserverTarget?.RaiseEffectivePermissionsChanged();
    }

    /// <summary>
    /// Keeps the current state (the document as a file, its pages, the modification flag and the user
    /// data) and starts a new one.
    /// </summary>
    internal static unsafe int _PushState(CPdfDocumentBase* document, CPdfDictionary* userData, bool disableUndo)
    {
        int code = Editable(document, false, out NativeDocument state);
        if (code != 0)
            return code;
        byte[] pdf;
        var objects = new Dictionary<PdfObjectID, PdfObject>();
        try
        {
            // A read-only document cannot have changed: its state is the file it was opened from.
            pdf = state.IsReadOnly ? state.Source : state.Serialize(objects);
        }
        catch (Exception)
        {
            return -997;
        }
        var numbers = objects.ToDictionary(entry => entry.Key, entry => entry.Value.Reference.ObjectID);
        state.States.Add(new NativeDocument.UndoState { Pdf = pdf, Pages = state.PageList, UserData = Module1.StateOf<PdfDictionary>(userData), Objects = objects, Numbers = numbers, Modified = state.Modified, Undoable = !disableUndo, Id = state.StateId });
        state.StateId = ++state.LastStateId;
        return 0;
    }

    /// <summary>
    /// Goes back to the last kept state: the document is opened again from it, the live pages of its
    /// pages stand for the reopened pages, and the observer hears of the state and of changed pages.
    /// </summary>
    internal static unsafe int _RestoreLastStableState(CPdfDocumentBase* document)
    {
        int code = Editable(document, false, out NativeDocument state);
        if (code != 0)
            return code;
        if (state.States.Count == 0)
            return -998;
        NativeDocument.UndoState last = state.States[state.States.Count - 1];
        code = NativeDocument.OpenWith(last.Pdf, state.Password, out PdfDocument pdf);
        if (code != 0)
            return code;
        // The file's own numbers, which a document opened for changes does not keep, pair the kept live
        // objects with the reopened ones.
        // A state kept as the file that a read-only document was opened from has no kept objects: the live
        // ones, which cannot have changed, are paired by their places.
        PdfDocument current = state.Pdf;
        PdfDocument numbered = PdfReader.Open(new MemoryStream(last.Pdf), state.Password, PdfDocumentOpenMode.Import);
        Dictionary<PdfObject, PdfObject> places = NativeDocument.PairObjects(numbered, pdf);
        var objects = last.Objects.Count > 0
            ? last.Objects.Select(entry => (Live: entry.Value, Reopened: numbered.Internals.GetObject(entry.Key) is PdfObject file ? places.GetValueOrDefault(file) : null, Id: last.Numbers[entry.Key])).ToList()
            : NativeDocument.PairObjects(current, pdf).Select(pair => (Live: pair.Key, Reopened: pair.Value, Id: pair.Key.Reference?.ObjectID ?? default)).ToList();
        pdf.Internals.Catalog.Elements.Remove(NativeDocument.KeptObjects);
        state.States.Remove(last);
        List<PdfPage> before = state.PageList;
        state.SetPdf(pdf);
        for (int i = 0; i < last.Pages.Count; i++)
            state.Rebind(last.Pages[i], pdf.Pages[i]);
        state.Reopened(objects.Select(entry => (entry.Live, entry.Reopened)));
        var numbers = new Dictionary<PdfObject, PdfObjectID>(ReferenceEqualityComparer.Instance);
        foreach (var entry in objects.Where(entry => entry.Reopened?.Reference != null && entry.Id.ObjectNumber != 0))
            numbers[entry.Reopened] = entry.Id;
        NativeDocument.Renumber(pdf, numbers, current);
        state.Modified = last.Modified;
        state.CurrentPage = Math.Max(0, Math.Min(state.CurrentPage, pdf.PageCount - 1));
        // A save that runs meanwhile does not write the restored state.
        state.Changes++;
        state.StateId = last.Id;
        PDF.Document.Observer observer = state.ObserverTarget;
        CPdfDictionary* userData = Module1.NativeOf<CPdfDictionary>(last.UserData);
        observer?.RaiseStateRestored(userData, true);
        Module1.Release(userData);
        int from = 0;
        while (from < before.Count && from < last.Pages.Count && before[from] == last.Pages[from] && before[from].Rotate == pdf.Pages[from].Rotate)
            from++;
        for (int i = from; i < Math.Min(before.Count, pdf.PageCount); i++)
        {
            if (RotatedSize(before[i]) != RotatedSize(pdf.Pages[i]))
            {
                foreach (PDF.Page live in state.PagesOf(pdf.Pages[i]))
                    live.NotifySizeChanged();
            }
        }
        if (from < Math.Max(before.Count, last.Pages.Count))
        {
            observer?.RaisePagesRestored(new PDF.PagesRestoredEventArgs(from, pdf.PageCount - 1, BoxOf(pdf, from), BoxOf(pdf, pdf.PageCount - 1)));
            if (before.Count != pdf.PageCount)
                observer?.RaisePagesReloaded();
        }
        return 0;
    }

    private static (double, double) RotatedSize(PdfPage page) => page.Rotate / 90 % 2 == 0 ? (page.MediaBox.Width, page.MediaBox.Height) : (page.MediaBox.Height, page.MediaBox.Width);

    private static PDF.Rect? BoxOf(PdfDocument pdf, int page)
    {
        if (page < 0 || page >= pdf.PageCount)
            return null;
        PdfRectangle box = pdf.Pages[page].MediaBox;
        return new PDF.Rect(new PDF.Point(box.X1, box.Y1), new PDF.Point(box.X2, box.Y2));
    }

    internal static unsafe bool _PdfCanUndo(CPdfDocumentBase* document)
    {
        List<NativeDocument.UndoState> states = NativeDocument.Of(document).States;
        return states.Count > 0 && states[states.Count - 1].Undoable;
    }

    /// <summary>
    /// Restoring drops the state it leaves, so the stand-in never has one to redo.
    /// </summary>
    internal static unsafe bool _PdfCanRedo(CPdfDocumentBase* document) => false;

    internal static unsafe int _CurrentStateId(CPdfDocumentBase* document) => NativeDocument.Of(document).StateId;

    /// <summary>
    /// Saves the document to path in a task of the stand-in; the observer is told the result code
    /// when the task ends, and _OnSaveSucceeded takes it. PDFsharp writes whole files only, so the flag
    /// incremental is not read.
    /// </summary>
    internal static unsafe int _SaveDocumentAsync(CPdfDocumentBase* document, char* path, bool incremental, CPdfCompressionOptions* options, CPdfCancellationSignal* cancellationSignal, CPdfProgressListenerImpl* listener, CPdfAsyncTaskObserver* observer, IPdfRefObject** taskHandle)
    {
        int code = Editable(document, false, out NativeDocument state);
        if (state == null)
            return code;
        state.SavePath = new string(path);
        state.SaveResult = code != 0 ? code : -997;
        if (code != 0)
            return code;
        CancellationToken cancellation = Module1.StateOf<object>(cancellationSignal) is CancellationToken token ? token : default;
        IProgress<float> progress = Module1.StateOf<IProgress<float>>(listener);
        string file = state.SavePath;
        nint observerPointer = (nint)observer;
        // The document is written out on the caller's thread, so changes made while the task runs do
        // not meet the save; the task writes the file.
        if (state.LosesUserPassword)
            return state.SaveResult = -989;
        byte[] bytes;
        try
        {
            bytes = state.SavedBytes();
        }
        catch (Exception)
        {
            return state.SaveResult = -997;
        }
        Task<int> work = Task.Run(() =>
        {
            int result = state.SaveResult = NativeDocument.Save(file, bytes, cancellation, progress);
            Module1.CompleteAsyncTask(observerPointer, result);
            return result;
        });
        if (taskHandle != null)
            *taskHandle = Module1.NativeOf<IPdfRefObject>(work);
        return 0;
    }

    /// <summary>
    /// Takes the result of the last save: after a good one the document's file is the saved one and
    /// it counts as unmodified. -998 when nothing was saved.
    /// </summary>
    internal static unsafe int _OnSaveSucceeded(CPdfDocumentBase* document)
    {
        NativeDocument state = NativeDocument.Of(document);
        if (state == null)
            return -999;
        int code = state.SaveResult;
        state.SaveResult = -998;
        if (code == 0)
        {
            // A change made while the save ran is not in the file.
            state.Modified = state.Changes != state.SavedChanges;
            // The kept states now differ from the saved file.
            foreach (NativeDocument.UndoState kept in state.States)
                kept.Modified = true;
        }
        return code;
    }
}
