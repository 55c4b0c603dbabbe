// Stand-in for the SDK's native core: the name dictionary and the optional content (layers) of a
// document with their observers, built on PDFsharp.
using System;
using System.Collections.Generic;
using System.Linq;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;

internal sealed partial class NativeDocument
{
    public readonly List<NativeNameDictionary> NameDictionaries = new List<NativeNameDictionary>();
    public readonly List<NativeOptionalContent> OptionalContents = new List<NativeOptionalContent>();

    /// <summary>
    /// The document of a native pointer: 0, or -999 without a document, -993 while it needs a password.
    /// </summary>
    public static unsafe int Check(CPdfDocument* document, out NativeDocument state)
    {
        state = Of(document);
        return state == null ? -999 : state.Pdf == null ? -993 : 0;
    }

    /// <summary>
    /// Objects of the document were added or replaced: the name dictionaries and optional contents
    /// read them again and tell their observers what changed.
    /// </summary>
    public void ObjectsChanged()
    {
        // Any object may be page content: the layouts are read again.
        Layouts.Clear();
        foreach (NativeNameDictionary names in NameDictionaries.ToArray())
            names.Refresh();
        foreach (NativeOptionalContent content in OptionalContents.ToArray())
            content.Refresh();
    }

    public static PdfItem Deref(PdfItem item) => item is PdfReference reference ? reference.Value : item;

    public static IEnumerable<PdfItem> Items(PdfArray array) => array == null ? Enumerable.Empty<PdfItem>() : array.Elements;
}

/// <summary>
/// The state of a native name dictionary: the entries of each category of the catalog's /Names
/// (Dests, JavaScript, EmbeddedFiles, ...) as last read, and the categories changed since the last commit.
/// </summary>
internal sealed class NativeNameDictionary
{
    private sealed record Entry(PdfItem Value, string Text);

    public NativeDocument Document;
    /// <summary>
    /// A TupleUnit slot holding a WeakReference to the PDF.NameDictionary.
    /// </summary>
    public nint Observer;
    private Dictionary<string, SortedDictionary<string, Entry>> mEntries;
    private readonly HashSet<string> mPending = new HashSet<string>();

    public NativeNameDictionary(NativeDocument document, nint observer)
    {
        Document = document;
        Observer = observer;
        mEntries = Read();
    }

    private Dictionary<string, SortedDictionary<string, Entry>> Read()
    {
        var result = new Dictionary<string, SortedDictionary<string, Entry>>();
        PdfDictionary names = Document.Pdf.Internals.Catalog.Elements.GetDictionary("/Names");
        foreach (string key in names?.Elements.Keys ?? System.Array.Empty<string>())
        {
            var entries = new SortedDictionary<string, Entry>(StringComparer.Ordinal);
            ReadTree(NativeDocument.Deref(names.Elements[key]) as PdfDictionary, entries);
            result[key.Substring(1)] = entries;
        }
        return result;
    }

    /// <summary>
    /// Reads the pairs of a name tree node and its kids; keys are strings, or names as the
    /// Array wrapper makes them.
    /// </summary>
    private static void ReadTree(PdfDictionary node, SortedDictionary<string, Entry> entries)
    {
        if (node == null)
            return;
        PdfArray pairs = node.Elements.GetArray("/Names");
        for (int i = 0; pairs != null && i + 1 < pairs.Elements.Count; i += 2)
        {
            PdfItem key = NativeDocument.Deref(pairs.Elements[i]), value = pairs.Elements[i + 1];
            entries[key is PdfName name ? name.Value.Substring(1) : (key as PdfString)?.Value ?? key.ToString()] = new Entry(value, NativeDocument.Deref(value)?.ToString());
        }
        foreach (PdfItem kid in NativeDocument.Items(node.Elements.GetArray("/Kids")))
            ReadTree(NativeDocument.Deref(kid) as PdfDictionary, entries);
    }

    /// <summary>
    /// The values of a name tree in name order.
    /// </summary>
    public static IEnumerable<PdfItem> Values(PdfDictionary tree)
    {
        var entries = new SortedDictionary<string, Entry>(StringComparer.Ordinal);
        ReadTree(tree, entries);
        return entries.Values.Select(entry => entry.Value);
    }

    /// <summary>
    /// Reads the names again and raises ItemInserted, ItemModified and ItemRemoved for each change.
    /// </summary>
    public void Refresh()
    {
        Dictionary<string, SortedDictionary<string, Entry>> current = Read();
        var none = new SortedDictionary<string, Entry>();
        foreach (string category in current.Keys.Union(mEntries.Keys).ToArray())
        {
            SortedDictionary<string, Entry> before = mEntries.GetValueOrDefault(category) ?? none, after = current.GetValueOrDefault(category) ?? none;
            foreach (KeyValuePair<string, Entry> entry in after)
            {
                if (!before.TryGetValue(entry.Key, out Entry old))
                    Raise(category, entry.Key, (target, args) => target.OnItemInserted(args));
                else if (old.Text != entry.Value.Text)
                    Raise(category, entry.Key, (target, args) => target.OnItemModified(args));
            }
            foreach (string name in before.Keys.Where(name => !after.ContainsKey(name)))
                Raise(category, name, (target, args) => target.OnItemRemoved(args));
        }
        mEntries = current;
    }

    private unsafe void Raise(string category, string name, Action<PDF.NameDictionary, PDF.NameDictionaryEventArgs> raise)
    {
        mPending.Add(category);
        if (Module1.GetNameDictionaryWeakRef((TupleUnit*)Observer)?.TryGetTarget(out PDF.NameDictionary target) == true)
            raise(target, new PDF.NameDictionaryEventArgs(category, name));
    }

    /// <summary>
    /// Writes each changed category into the catalog's /Names as one node of string keys in order;
    /// -984 when nothing changed.
    /// </summary>
    public int Commit()
    {
        if (mPending.Count == 0)
            return -984;
        int code = Document.Change();
        if (code != 0)
            return code;
        PdfDocument pdf = Document.Pdf;
        PdfDictionary names = pdf.Internals.Catalog.Elements.GetDictionary("/Names");
        if (names == null)
            pdf.Internals.Catalog.Elements["/Names"] = names = new PdfDictionary(pdf);
        foreach (string category in mPending)
        {
            var pairs = new PdfArray(pdf);
            foreach (KeyValuePair<string, Entry> entry in mEntries.GetValueOrDefault(category) ?? new SortedDictionary<string, Entry>())
            {
                pairs.Elements.Add(new PdfString(entry.Key));
                pairs.Elements.Add(entry.Value.Value);
            }
            if (pairs.Elements.Count == 0)
                names.Elements.Remove("/" + category);
            else
                names.Elements["/" + category] = new PdfDictionary(pdf) { Elements = { ["/Names"] = pairs } };
        }
        mPending.Clear();
        return 0;
    }
}

/// <summary>
/// A node of the layer tree: a group, a label of the /Order array, or the root.
/// </summary>
internal sealed class OcgNode
{
    public NativeOptionalContent Owner;
    public PdfDictionary Group;
    public string Label;
    public readonly List<OcgNode> Kids = new List<OcgNode>();

    public string Name => Group != null ? Group.Elements.GetString("/Name") : Label;

    public bool IsTurnedOn => Group != null && Owner.Visibility.GetValueOrDefault(Group);
}

/// <summary>
/// The state of a native optional content: the layer tree of the default configuration, the
/// current visibility of each group, and the configuration last seen.
/// </summary>
internal sealed class NativeOptionalContent
{
    public NativeDocument Document;
    /// <summary>
    /// A UnicodeCell slot holding a WeakReference to the PDF.OptionalContent.
    /// </summary>
    public nint Observer;
    public readonly OcgNode Root;
    public Dictionary<PdfDictionary, bool> Visibility = new Dictionary<PdfDictionary, bool>(ReferenceEqualityComparer.Instance);
    private string mConfiguration;

    public NativeOptionalContent(NativeDocument document, nint observer)
    {
        Document = document;
        Observer = observer;
        Root = new OcgNode { Owner = this };
        var placed = new HashSet<PdfDictionary>(ReferenceEqualityComparer.Instance);
        AddKids(Root, Configuration?.Elements.GetArray("/Order"), 0, placed);
        foreach (PdfDictionary group in Groups(Properties?.Elements.GetArray("/OCGs")).Where(placed.Add))
            Root.Kids.Add(new OcgNode { Owner = this, Group = group });
        mConfiguration = Configuration?.ToString();
        Visibility = DefaultVisibility();
    }

    private PdfDictionary Properties => Document.Pdf.Internals.Catalog.Elements.GetDictionary("/OCProperties");

    private PdfDictionary Configuration => Properties?.Elements.GetDictionary("/D");

    private static IEnumerable<PdfDictionary> Groups(PdfArray array) => NativeDocument.Items(array).Select(NativeDocument.Deref).OfType<PdfDictionary>();

    /// <summary>
    /// /Order: a group, then optionally an array of its kids; an array starting with a string is a
    /// label with the rest as its kids.
    /// </summary>
    private void AddKids(OcgNode parent, PdfArray order, int start, HashSet<PdfDictionary> placed)
    {
        OcgNode last = null;
        foreach (PdfItem item in NativeDocument.Items(order).Skip(start).Select(NativeDocument.Deref))
        {
            if (item is PdfDictionary group && placed.Add(group))
                parent.Kids.Add(last = new OcgNode { Owner = this, Group = group });
            else if (item is PdfArray kids && NativeDocument.Deref(kids.Elements.Count > 0 ? kids.Elements[0] : null) is PdfString label)
            {
                var node = new OcgNode { Owner = this, Label = label.Value };
                parent.Kids.Add(node);
                AddKids(node, kids, 1, placed);
            }
            else if (item is PdfArray array)
                AddKids(last ?? parent, array, 0, placed);
        }
    }

    /// <summary>
    /// The visibility of the default configuration: /BaseState for every group, then /ON and /OFF.
    /// </summary>
    private Dictionary<PdfDictionary, bool> DefaultVisibility()
    {
        var result = new Dictionary<PdfDictionary, bool>(ReferenceEqualityComparer.Instance);
        PdfDictionary configuration = Configuration;
        string baseState = configuration?.Elements.GetName("/BaseState");
        foreach (PdfDictionary group in Groups(Properties?.Elements.GetArray("/OCGs")))
            result[group] = baseState == "/Unchanged" && Visibility.TryGetValue(group, out bool on) ? on : baseState != "/OFF";
        foreach (PdfDictionary group in Groups(configuration?.Elements.GetArray("/ON")))
            result[group] = true;
        foreach (PdfDictionary group in Groups(configuration?.Elements.GetArray("/OFF")))
            result[group] = false;
        return result;
    }

    /// <summary>
    /// Restores the default visibility; the observed pages that use a group whose visibility
    /// changed are told.
    /// </summary>
    public void Reset()
    {
        Dictionary<PdfDictionary, bool> visibility = DefaultVisibility();
        var changed = new HashSet<PdfDictionary>(visibility.Where(entry => !Visibility.TryGetValue(entry.Key, out bool on) || on != entry.Value).Select(entry => entry.Key), ReferenceEqualityComparer.Instance);
        Visibility = visibility;
        foreach (PdfPage page in Document.PageObservers.Keys.ToArray())
        {
            if (GroupsOf(page).Any(changed.Contains))
            {
                foreach (PDF.Page target in Document.PagesOf(page))
                    target.NotifyOCVisibilityChanged();
            }
        }
    }

    /// <summary>
    /// The groups that the page's marked content, XObjects and annotations use, directly or
    /// through a membership dictionary.
    /// </summary>
    private static IEnumerable<PdfDictionary> GroupsOf(PdfPage page)
    {
        PdfDictionary resources = page.Elements.GetDictionary("/Resources");
        IEnumerable<PdfItem> uses = (resources?.Elements.GetDictionary("/Properties")?.Elements.Values ?? Enumerable.Empty<PdfItem>())
            .Concat((resources?.Elements.GetDictionary("/XObject")?.Elements.Values ?? Enumerable.Empty<PdfItem>()).Concat(NativeDocument.Items(page.Elements.GetArray("/Annots")))
                .Select(item => (NativeDocument.Deref(item) as PdfDictionary)?.Elements["/OC"]));
        foreach (PdfDictionary content in uses.Select(NativeDocument.Deref).OfType<PdfDictionary>())
        {
            PdfItem groups = NativeDocument.Deref(content.Elements["/OCGs"]);
            foreach (PdfDictionary group in groups == null ? new[] { content } : groups is PdfArray array ? Groups(array) : new[] { groups as PdfDictionary })
                yield return group;
        }
    }

    /// <summary>
    /// Tells the observer when the default configuration changed since it was last seen.
    /// </summary>
    public unsafe void Refresh()
    {
        string configuration = Configuration?.ToString();
        if (configuration == mConfiguration)
            return;
        mConfiguration = configuration;
        if (Module1.ReadOptionalContentWeakRef((UnicodeCell*)Observer)?.TryGetTarget(out PDF.OptionalContent target) == true)
            target.OnConfigurationChanged();
    }
}

internal partial class Module1
{
    internal static unsafe int CPdfNameDictionary_CommitModifications(CPdfNameDictionary* nameDictionary)
    {
        NativeNameDictionary state = StateOf<NativeNameDictionary>(nameDictionary);
        return state == null ? -999 : state.Commit();
    }

    internal static unsafe int CPdfOptionalContent_Reset(CPdfOptionalContent* content)
    {
        NativeOptionalContent state = StateOf<NativeOptionalContent>(content);
        if (state == null)
            return -999;
        state.Reset();
        return 0;
    }
}

internal static partial class NativeMethods
{
    internal static unsafe int _PdfNameDictionary(CPdfDocument* document, CPdfNameDictionaryObserver* observer, CPdfNameDictionary** result)
    {
        int code = NativeDocument.Check(document, out NativeDocument state);
        if (code != 0)
            return code;
        var names = new NativeNameDictionary(state, (nint)observer);
        state.NameDictionaries.Add(names);
        *result = Module1.NativeOf<CPdfNameDictionary>(names);
        return 0;
    }

    internal static unsafe void _ReleaseNameDictionary(CPdfNameDictionary* nameDictionary)
    {
        NativeNameDictionary state = Module1.StateOf<NativeNameDictionary>(nameDictionary);
        state?.Document.NameDictionaries.Remove(state);
        Module1.Release(nameDictionary);
    }

    internal static unsafe int _PdfOptionalContent(CPdfDocument* document, CPdfOptionalContentObserver* observer, CPdfOptionalContent** result)
    {
        int code = NativeDocument.Check(document, out NativeDocument state);
        if (code != 0)
            return code;
        var content = new NativeOptionalContent(state, (nint)observer);
        state.OptionalContents.Add(content);
        *result = Module1.NativeOf<CPdfOptionalContent>(content);
        return 0;
    }

    internal static unsafe void _ReleaseOptionalContent(CPdfOptionalContent* content)
    {
        NativeOptionalContent state = Module1.StateOf<NativeOptionalContent>(content);
        state?.Document.OptionalContents.Remove(state);
        Module1.Release(content);
    }

    internal static unsafe CPdfOCGTree* _OCGTreeRoot(CPdfOptionalContent* content) => Module1.NativeOf<CPdfOCGTree>(Module1.StateOf<NativeOptionalContent>(content)?.Root);

    internal static unsafe ulong _OCGTreeKidCount(CPdfOCGTree* tree) => (ulong)(Module1.StateOf<OcgNode>(tree)?.Kids.Count ?? 0);

    internal static unsafe CPdfOCGTree* _OCGTreeKid(CPdfOCGTree* tree, ulong index) => Module1.NativeOf<CPdfOCGTree>(Module1.StateOf<OcgNode>(tree).Kids[(int)index]);

    internal static unsafe string _OCGTreeName(CPdfOCGTree* tree) => Module1.StateOf<OcgNode>(tree)?.Name;

    internal static unsafe bool _OCGTreeIsTurnedOn(CPdfOCGTree* tree) => Module1.StateOf<OcgNode>(tree)?.IsTurnedOn == true;

    internal static unsafe void _ReleaseOCGTree(CPdfOCGTree* tree) => Module1.Release(tree);
}
