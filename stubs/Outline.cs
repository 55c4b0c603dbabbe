// Stand-in for the SDK's native core: the document outline (the /Outlines tree of bookmarks), its
// selection, editing and revert, and the outline events raised through the document's observer,
// built on PDFsharp.
using System;
using System.Collections.Generic;
using PdfSharp.Pdf;

/// <summary>
/// The state of a native outline: its document, the selected items and the outline as it was when
/// the outline was made (RevertChanges goes back to it).
/// </summary>
internal sealed class NativeOutline
{
    public NativeDocument Document;
    /// <summary>
    /// The document whose outline was recorded; a document opened again (a restored state, a new password)
    /// is recorded anew, its selection dropped.
    /// </summary>
    public PdfDocument Recorded;
    public readonly List<PdfDictionary> Selected = new List<PdfDictionary>();
    public readonly Dictionary<PdfDictionary, KeyValuePair<string, PdfItem>[]> Saved = new Dictionary<PdfDictionary, KeyValuePair<string, PdfItem>[]>();
}

internal partial class Module1
{
    internal static PdfDictionary OutlineRoot(PdfDocument pdf) => pdf.Internals.Catalog.Elements.GetDictionary("/Outlines");

    /// <summary>
    /// The children of an outline node in order, through /First and /Next.
    /// </summary>
    internal static List<PdfDictionary> OutlineChildren(PdfDictionary node)
    {
        var children = new List<PdfDictionary>();
        for (PdfDictionary child = node?.Elements.GetDictionary("/First"); child != null; child = child.Elements.GetDictionary("/Next"))
            children.Add(child);
        return children;
    }

    private static void Link(PdfDictionary node, string key, PdfDictionary target)
    {
        if (target == null)
            node.Elements.Remove(key);
        else
            node.Elements[key] = target;
    }

    /// <summary>
    /// Makes the children the node's children in this order: /Parent, /Prev, /Next, /First, /Last.
    /// </summary>
    private static void SetOutlineChildren(PdfDictionary node, List<PdfDictionary> children)
    {
        for (int i = 0; i < children.Count; i++)
        {
            Link(children[i], "/Parent", node);
            Link(children[i], "/Prev", i > 0 ? children[i - 1] : null);
            Link(children[i], "/Next", i + 1 < children.Count ? children[i + 1] : null);
        }
        Link(node, "/First", children.Count > 0 ? children[0] : null);
        Link(node, "/Last", children.Count > 0 ? children[children.Count - 1] : null);
    }

    /// <summary>
    /// The index path of the item below the node (one index per level), or null.
    /// </summary>
    internal static List<int> OutlinePath(PdfDictionary node, PdfDictionary item)
    {
        List<PdfDictionary> children = OutlineChildren(node);
        for (int i = 0; i < children.Count; i++)
        {
            List<int> path = children[i] == item ? new List<int>() : OutlinePath(children[i], item);
            if (path != null)
            {
                path.Insert(0, i);
                return path;
            }
        }
        return null;
    }

    private static PdfDictionary OutlineNode(PdfDictionary root, List<int> path, int count)
    {
        for (int i = 0; i < count; i++)
            root = OutlineChildren(root)[path[i]];
        return root;
    }

    /// <summary>
    /// Sets /Count of the node and its descendants: the open descendants of an open node, the
    /// negated number that would show of a closed one (a node is open when its /Count was positive;
    /// the root always is). Returns the node's count.
    /// </summary>
    private static int Recount(PdfDictionary node, bool root)
    {
        int count = 0;
        foreach (PdfDictionary child in OutlineChildren(node))
            count += 1 + Math.Max(Recount(child, false), 0);
        if (!root && node.Elements.GetInteger("/Count") <= 0)
            count = -count;
        if (count == 0)
            node.Elements.Remove("/Count");
        else
            node.Elements.SetInteger("/Count", count);
        return count;
    }

    private static unsafe NativeOutline OutlineOf(CPdfOutline* outline)
    {
        NativeOutline state = StateOf<NativeOutline>(outline);
        if (state.Recorded != state.Document.Pdf)
        {
            state.Saved.Clear();
            state.Selected.Clear();
            state.Recorded = state.Document.Pdf;
            RecordOutline(state, OutlineRoot(state.Recorded));
        }
        return state;
    }

    private static void RecordOutline(NativeOutline outline, PdfDictionary node)
    {
        if (node == null)
            return;
        var elements = new List<KeyValuePair<string, PdfItem>>();
        foreach (KeyValuePair<string, PdfItem> element in node.Elements)
            elements.Add(element);
        outline.Saved[node] = elements.ToArray();
        foreach (PdfDictionary child in OutlineChildren(node))
            RecordOutline(outline, child);
    }

    internal static unsafe int CPdfOutline_Create(CPdfDocument* document, CPdfOutline** result)
    {
        NativeDocument state = NativeDocument.Of(document);
        if (state == null)
            return -999;
        if (state.Pdf == null)
            return -993;
        var outline = new NativeOutline { Document = state, Recorded = state.Pdf };
        RecordOutline(outline, OutlineRoot(state.Pdf));
        *result = NativeOf<CPdfOutline>(outline);
        return 0;
    }

    /// <summary>
    /// Child index of the container (null: the top level), with one more reference; null past the end.
    /// </summary>
    internal static unsafe CPdfOutlineItem* CPdfOutline_GetItem(CPdfOutline* outline, CPdfOutlineContainer* container, ulong index)
    {
        PdfDictionary node = container == null ? OutlineRoot(OutlineOf(outline).Document.Pdf) : StateOf<PdfDictionary>(container);
        List<PdfDictionary> children = OutlineChildren(node);
        return index < (ulong)children.Count ? NativeOf<CPdfOutlineItem>(children[(int)index]) : null;
    }

    /// <summary>
    /// RevertChanges: the outline goes back to the state it was made in, and is reloaded.
    /// </summary>
    internal static unsafe int CPdfOutline_RevertChanges(CPdfOutline* outlinePointer)
    {
        NativeOutline outline = OutlineOf(outlinePointer);
        int code = outline.Document.Change();
        if (code != 0)
            return code;
        foreach (KeyValuePair<PdfDictionary, KeyValuePair<string, PdfItem>[]> saved in outline.Saved)
        {
            saved.Key.Elements.Clear();
            foreach (KeyValuePair<string, PdfItem> element in saved.Value)
                saved.Key.Elements[element.Key] = element.Value;
        }
        outline.Selected.Clear();
        outline.Document.ObserverTarget?.RaiseOutlineReloaded();
        return 0;
    }

    /// <summary>
    /// MoveSelectedItems: each selected item in turn becomes child index (the next ones after it) of
    /// the container (null: the top level); Moved gives its path before and after. The selection
    /// ends, as after a delete.
    /// </summary>
    internal static unsafe int CPdfOutline_MoveSelectedItems(CPdfOutline* outlinePointer, CPdfOutlineContainer* container, ulong childIndex)
    {
        NativeOutline outline = OutlineOf(outlinePointer);
        if (outline.Selected.Count == 0)
            return -998;
        PdfDictionary root = OutlineRoot(outline.Document.Pdf);
        PdfDictionary parent = container == null ? root : StateOf<PdfDictionary>(container);
        if (childIndex > (ulong)OutlineChildren(parent).Count)
            return -996;
        foreach (PdfDictionary item in outline.Selected)
        {
            if (item == parent || OutlinePath(item, parent) != null)
                return -996;
        }
        int code = outline.Document.Change();
        if (code != 0)
            return code;
        int index = (int)childIndex;
        foreach (PdfDictionary item in outline.Selected)
        {
            List<int> source = OutlinePath(root, item);
            if (source == null)
                continue;
            PdfDictionary from = OutlineNode(root, source, source.Count - 1);
            List<PdfDictionary> children = OutlineChildren(from);
            children.Remove(item);
            SetOutlineChildren(from, children);
            children = OutlineChildren(parent);
            children.Insert(Math.Min(index++, children.Count), item);
            SetOutlineChildren(parent, children);
            outline.Document.ObserverTarget?.RaiseOutlineItemMoved(new PDF.IndexPathMoveEventArgs(source, OutlinePath(root, item)));
        }
        outline.Selected.Clear();
        Recount(root, true);
        return 0;
    }

    /// <summary>
    /// DeleteSelectedItems: each selected item still in the outline is removed with its children;
    /// Deleted gives the path it had.
    /// </summary>
    internal static unsafe int CPdfOutline_DeleteSelectedItems(CPdfOutline* outlinePointer)
    {
        NativeOutline outline = OutlineOf(outlinePointer);
        if (outline.Selected.Count == 0)
            return -998;
        int code = outline.Document.Change();
        if (code != 0)
            return code;
        PdfDictionary root = OutlineRoot(outline.Document.Pdf);
        foreach (PdfDictionary item in outline.Selected)
        {
            List<int> path = OutlinePath(root, item);
            if (path == null)
                continue;
            PdfDictionary parent = OutlineNode(root, path, path.Count - 1);
            List<PdfDictionary> children = OutlineChildren(parent);
            children.Remove(item);
            SetOutlineChildren(parent, children);
            outline.Document.ObserverTarget?.RaiseOutlineItemDeleted(new PDF.IndexPathEventArgs(path));
        }
        outline.Selected.Clear();
        Recount(root, true);
        return 0;
    }

    /// <summary>
    /// SelectItem: adds the item to the selection, which a delete or move acts on and ends.
    /// </summary>
    internal static unsafe int CPdfOutline_SelectItem(CPdfOutline* outlinePointer, CPdfOutlineItem* itemPointer)
    {
        NativeOutline outline = OutlineOf(outlinePointer);
        PdfDictionary item = StateOf<PdfDictionary>(itemPointer);
        if (item == null)
            return -996;
        if (!outline.Selected.Contains(item))
            outline.Selected.Add(item);
        return 0;
    }

    /// <summary>
    /// Click: runs the item's action, or goes to its destination.
    /// </summary>
    internal static unsafe int CPdfOutlineItem_Click(CPdfOutlineItem* itemPointer)
    {
        PdfDictionary item = StateOf<PdfDictionary>(itemPointer);
        NativeDocument document = NativeDocument.Of(item.Owner);
        PdfDictionary action = item.Elements.GetDictionary("/A");
        if (action != null)
            return ActionExecutor.Run(document, action);
        PdfItem destination = item.Elements["/Dest"];
        return destination == null ? -984 : ActionExecutor.GoTo(document, destination, null);
    }

    /// <summary>
    /// Color: /C from 0xRRGGBB.
    /// </summary>
    internal static unsafe int CPdfOutlineItem_SetColor(CPdfOutlineItem* itemPointer, uint color)
    {
        PdfDictionary item = StateOf<PdfDictionary>(itemPointer);
        int code = NativeDocument.Of(item.Owner).Change();
        if (code != 0)
            return code;
        item.Elements["/C"] = new PdfArray(item.Owner, new PdfReal((color >> 16 & 0xFF) / 255.0), new PdfReal((color >> 8 & 0xFF) / 255.0), new PdfReal((color & 0xFF) / 255.0));
        return OutlineItemChanged(item);
    }

    /// <summary>
    /// Italic: bit 1 of /F.
    /// </summary>
    internal static unsafe int CPdfOutlineItem_SetItalic(CPdfOutlineItem* item, bool italic) => SetOutlineStyle(StateOf<PdfDictionary>(item), 1, italic);

    /// <summary>
    /// Bold: bit 2 of /F.
    /// </summary>
    internal static unsafe int CPdfOutlineItem_SetBold(CPdfOutlineItem* item, bool bold) => SetOutlineStyle(StateOf<PdfDictionary>(item), 2, bold);

    /// <summary>
    /// Action: /A (replacing a /Dest); null removes /A.
    /// </summary>
    internal static unsafe int CPdfOutlineItem_SetAction(CPdfOutlineItem* itemPointer, CPdfAction* actionPointer)
    {
        PdfDictionary item = StateOf<PdfDictionary>(itemPointer);
        PdfDictionary action = StateOf<PdfDictionary>(actionPointer);
        int code = NativeDocument.Of(item.Owner).Change();
        if (code != 0)
            return code;
        if (action == null)
        {
            item.Elements.Remove("/A");
        }
        else
        {
            item.Elements["/A"] = action;
            item.Elements.Remove("/Dest");
        }
        return OutlineItemChanged(item);
    }

    private static int SetOutlineStyle(PdfDictionary item, int flag, bool value)
    {
        int code = NativeDocument.Of(item.Owner).Change();
        if (code != 0)
            return code;
        int flags = item.Elements.GetInteger("/F");
        item.Elements.SetInteger("/F", value ? flags | flag : flags & ~flag);
        return OutlineItemChanged(item);
    }

    private static int OutlineItemChanged(PdfDictionary item)
    {
        NativeDocument document = NativeDocument.Of(item.Owner);
        List<int> path = OutlinePath(OutlineRoot(document.Pdf), item);
        if (path != null)
            document.ObserverTarget?.RaiseOutlineItemChanged(new PDF.IndexPathEventArgs(path));
        return 0;
    }
}
