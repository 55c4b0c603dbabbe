/*
 * Gives managed code small helpers over native memory. Every slot, iterator or array here is
 * handled as one 64-bit word, so reading, writing, clearing and comparing come down to loading or
 * storing that word. Indexing adds a position times eight to a base pointer held in the array's
 * first word. Managed objects are kept in native slots through GCHandle values, and the calls must
 * come in a fixed order: Alloc puts an empty handle in the slot, Write sets its target, Read casts
 * the target back, and Free releases the handle and zeroes the slot. The remaining helpers run
 * native destructors, forward to native entry points with some arguments fixed, or return constant
 * results.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
internal partial class Module1
{
    /// <summary>
    /// Ignores size and tag and returns where unchanged, so construction happens in storage the
    /// caller already holds. The tag type only selects this overload among the other PlacementNew
    /// overloads in the class.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* where, aj.__clr_placement_new_t tag)
    {
        return where;
    }
    /// <summary>
    /// Packs four bytes with b0 as the most significant. Each step shifts the running value left by
    /// eight bits and ORs in the next byte, so 0x12, 0x34, 0x56, 0x78 gives 0x12345678.
    /// </summary>
    internal static uint PackBigEndianUInt32(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint)b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }
    /// <summary>
    /// Calls two handlers for each item, in sequence order: first the item's own
    /// OnConfigurationChanged, then the per-item overload with the same observer. The item has
    /// therefore already updated itself when the observer overload sees it.
    /// </summary>
    internal unsafe static void NotifyConfigurationChanged(CPdfOptionalContentObserver* observer, IEnumerable<PDF.OptionalContent.Item> items)
    {
        // A null sequence and an empty sequence both return without calling anything.
        if (items != null)
        {
            using IEnumerator<PDF.OptionalContent.Item> enumerator = items.GetEnumerator();
            if (enumerator.MoveNext())
            {
                do
                {
                    // The null-forgiving operator only silences the compiler: a null element
                    // throws NullReferenceException here. An exception from either handler stops
                    // the remaining items, and the using statement still disposes the enumerator.
                    enumerator.Current!.OnConfigurationChanged();
                    NotifyConfigurationChanged(observer, enumerator.Current!);
                }
                while (enumerator.MoveNext());
            }
        }
    }
    /// <summary>
    /// Copies the iterator's word into the cursor, so both then refer to the same node. The cursor
    /// is returned so the call can be chained.
    /// </summary>
    internal unsafe static HandleWrapper.ObjectIdentifierCursor* CopyHandleValue(HandleWrapper.ObjectIdentifierIterator* iterator, HandleWrapper.ObjectIdentifierCursor* cursor)
    {
        *(long*)cursor = *(long*)iterator;
        return cursor;
    }
    /// <summary>
    /// The cursor's word is itself the node pointer, reinterpreted with no offset, so a zeroed
    /// cursor yields a null pointer.
    /// </summary>
    internal unsafe static CPdfObjectIdentifier* DerefNodePointer(HandleWrapper.ObjectIdentifierCursor* cursor)
    {
        return *(CPdfObjectIdentifier**)cursor;
    }
    /// <summary>
    /// Two cursors differ only when their stored words differ; the nodes they point at are never
    /// compared.
    /// </summary>
    internal unsafe static bool IteratorsDiffer(HandleWrapper.ObjectIdentifierCursor* cursor, HandleWrapper.ObjectIdentifierCursor* it)
    {
        return *(long*)cursor != *(long*)it;
    }
    /// <summary>
    /// Replaces the stored word with what GetNextHandleWrapperNode returns for it and returns the
    /// same cursor, already advanced. The postfix argument is not read.
    /// </summary>
    internal unsafe static HandleWrapper.ObjectIdentifierCursor* IncrementNodeIterator(HandleWrapper.ObjectIdentifierCursor* cursor, int postfix)
    {
        *(long*)cursor = GetNextHandleWrapperNode(*(long*)cursor);
        return cursor;
    }
    /// <summary>
    /// The group pointer is the slot's first and only word.
    /// </summary>
    internal unsafe static CPdfOptionalContentGroup* ReadGroupPointer(OptionalContentGroupHandle* slot)
    {
        return *(CPdfOptionalContentGroup**)slot;
    }
    /// <summary>
    /// Stores zero without releasing anything. Whatever the slot pointed to has to be released or
    /// taken over by the caller before this call.
    /// </summary>
    internal unsafe static OptionalContentGroupHandle* ClearGroupPointer(OptionalContentGroupHandle* slot)
    {
        *(long*)slot = 0L;
        return slot;
    }
    /// <summary>
    /// Copies the slot's word into an IntPtr, converts it back to the GCHandle stored by
    /// AllocOptionalContentHandle, and casts the target. A slot holding zero makes that conversion
    /// throw InvalidOperationException, so the handle must be allocated and not yet freed. A handle
    /// whose target was never written gives null, and a target of another type throws
    /// InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]


    internal unsafe static WeakReference<PDF.OptionalContent> ReadOptionalContentWeakRef(UnicodeCell* slot)
    {
        IntPtr handle;
        *(IntPtr*)(&handle) = *(IntPtr*)slot;
        GCHandle gcHandle = (GCHandle)handle;
        return (WeakReference<PDF.OptionalContent>)gcHandle.Target;
    }
    /// <summary>
    /// Changes only the target of the handle already in the slot. The slot word stays the same, so
    /// no new handle is made, and the handle stops holding the previous object.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]


    internal unsafe static UnicodeCell* WriteOptionalContentWeakRef(UnicodeCell* slot, WeakReference<PDF.OptionalContent> reference)
    {
        IntPtr handle;
        *(IntPtr*)(&handle) = *(IntPtr*)slot;
        GCHandle gcHandle = (GCHandle)handle;
        gcHandle.Target = reference;
        return slot;
    }
    /// <summary>
    /// The handle is freed before the slot is zeroed because the slot's word is what locates it.
    /// Afterwards, reading or writing this slot throws until AllocOptionalContentHandle runs again.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]


    internal unsafe static void FreeOptionalContentHandle(UnicodeCell* slot)
    {
        IntPtr handle;
        *(IntPtr*)(&handle) = *(IntPtr*)slot;
        GCHandle gcHandle = (GCHandle)handle;
        gcHandle.Free();
        *(long*)slot = 0L;
    }
    /// <summary>
    /// GCHandle.Alloc with one argument makes a Normal handle, which keeps its target reachable.
    /// Starting with null means nothing is held until a write. Call this only on a slot without a
    /// live handle, because the old word is overwritten and that handle would never be freed.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]


    internal unsafe static UnicodeCell* AllocOptionalContentHandle(UnicodeCell* slot)
    {
        IntPtr handle = (nint)GCHandle.Alloc(null);
        *(long*)slot = (long)handle.ToPointer();
        return slot;
    }
    /// <summary>
    /// Stores zero; the tree argument is not read. Two iterators cleared this way compare equal
    /// under TreeHandlesEqual.
    /// </summary>
    internal unsafe static HandleWrapper.ObjectIdentifierIterator* ClearTreeHandle(CoreHandle* tree, HandleWrapper.ObjectIdentifierIterator* iterator)
    {
        *(long*)iterator = 0L;
        return iterator;
    }
    /// <summary>
    /// The tree pointer is the slot's single word.
    /// </summary>
    internal unsafe static CPdfOCGTree* ReadOcgTreePointer(OcgTreeHandle* slot)
    {
        return *(CPdfOCGTree**)slot;
    }
    /// <summary>
    /// Zeroes the slot without releasing the tree it held.
    /// </summary>
    internal unsafe static OcgTreeHandle* ClearOcgTreePointer(OcgTreeHandle* slot)
    {
        *(long*)slot = 0L;
        return slot;
    }
    /// <summary>
    /// Reads the base pointer from the array's first word and adds position times eight, one 8-byte
    /// slot per element. For example, position 3 with base 0x1000 gives 0x1018. No bounds check is
    /// made, so the caller must keep position inside the array.
    /// </summary>
    internal unsafe static OcgTreeHandle* OffsetOcgTreeSlot(OcgTreeArray* array, ulong position)
    {
        return (OcgTreeHandle*)((long)(position * 8) + *(long*)array);
    }
    /// <summary>
    /// Points the cursor straight at node; the tree argument is not read.
    /// </summary>
    internal unsafe static HandleWrapper.ObjectIdentifierCursor* SetNodeIteratorTarget(HandleWrapper.ObjectIdentifierCursor* cursor, HandleWrapper* tree, HandleWrapper.TNode* node)
    {
        *(long*)cursor = (long)node;
        return cursor;
    }
    /// <summary>
    /// Same zeroing as ClearTreeHandle, for an iterator over a HandleWrapper; the tree is not read.
    /// </summary>
    internal unsafe static HandleWrapper.ObjectIdentifierIterator* ClearNodeHandle(HandleWrapper* tree, HandleWrapper.ObjectIdentifierIterator* iterator)
    {
        *(long*)iterator = 0L;
        return iterator;
    }
    /// <summary>
    /// Computes exactly the same address as OffsetOcgTreeSlot.
    /// </summary>
    internal unsafe static OcgTreeHandle* OffsetOcgTreeSlotAlt(OcgTreeArray* array, ulong position)
    {
        return (OcgTreeHandle*)((long)(position * 8) + *(long*)array);
    }
    /// <summary>
    /// Stores node's address in the iterator; the tree is ignored.
    /// </summary>
    internal unsafe static HandleWrapper.ObjectIdentifierIterator* SetNodeHandleTarget(HandleWrapper.ObjectIdentifierIterator* iterator, HandleWrapper* tree, HandleWrapper.TNode* node)
    {
        *(long*)iterator = (long)node;
        return iterator;
    }
    /// <summary>
    /// Does nothing, so storage placed with the matching PlacementNew is not released through this
    /// overload.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* where, bd.__clr_placement_new_t tag)
    {
    }
    /// <summary>
    /// Returns where untouched; size and tag are ignored.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* where, bd.__clr_placement_new_t tag)
    {
        return where;
    }
    /// <summary>
    /// Same packing as PackBigEndianUInt32: bytes 1, 2, 3, 4 give 0x01020304.
    /// </summary>
    internal static uint PackBigEndianUInt32Alt(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint)b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }
    /// <summary>
    /// The outline item pointer is the slot's word.
    /// </summary>
    internal unsafe static CPdfOutlineItem* ReadOutlineItemPointer(OutlineItemHandle* slot)
    {
        return *(CPdfOutlineItem**)slot;
    }
    /// <summary>
    /// Zeroes the slot; the item is not released here.
    /// </summary>
    internal unsafe static OutlineItemHandle* ClearOutlineItemPointer(OutlineItemHandle* slot)
    {
        *(long*)slot = 0L;
        return slot;
    }
    /// <summary>
    /// Eight bytes per element from the base in the array's first word, so position 2 lands 16
    /// bytes past the base. Position is not checked.
    /// </summary>
    internal unsafe static CPdfOutlineItem** OffsetOutlineItemSlot(OutlineItemSlotArray* array, ulong position)
    {
        return (CPdfOutlineItem**)((long)(position * 8) + *(long*)array);
    }
    /// <summary>
    /// Same address computation as OffsetOutlineItemSlot.
    /// </summary>
    internal unsafe static CPdfOutlineItem** OffsetOutlineItemSlotAlt(OutlineItemSlotArray* array, ulong position)
    {
        return (CPdfOutlineItem**)((long)(position * 8) + *(long*)array);
    }
    /// <summary>
    /// Empty placement delete for this tag type.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* where, bo.__clr_placement_new_t tag)
    {
    }
    /// <summary>
    /// Returns where unchanged.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* where, bo.__clr_placement_new_t tag)
    {
        return where;
    }
    /// <summary>
    /// Big-endian packing identical to the other PackBigEndianUInt32 variants.
    /// </summary>
    internal static uint PackBigEndianUInt32Alt2(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint)b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }
    /// <summary>
    /// Returns CPdfLayoutElement_AsLayoutRoot's result unchanged.
    /// </summary>
    internal unsafe static CPdfLayoutRoot* ToLayoutRoot(CPdfLayoutElement* element)
    {
        return CPdfLayoutElement_AsLayoutRoot(element);
    }
    /// <summary>
    /// Same native call as GetStyledTextBlock with the style fixed to null. The int is the native
    /// status, and the block comes back through result.
    /// </summary>
    internal unsafe static int GetTextBlock(CPdfLayoutRoot* root, CPdfVariableTextBlock** result)
    {
        return CPdfLayoutRoot_GetTextBlock(root, null, result);
    }
    /// <summary>
    /// Passes style through, so a null style behaves like GetTextBlock.
    /// </summary>
    internal unsafe static int GetStyledTextBlock(CPdfLayoutRoot* root, CPdfRichTextStyle* style, CPdfVariableTextBlock** result)
    {
        return CPdfLayoutRoot_GetTextBlock(root, style, result);
    }
    /// <summary>
    /// The style pointer is the extension's first word.
    /// </summary>
    internal unsafe static CPdfRichTextStyle* ReadRichTextStyle(CPdfRichTextElementExtension* extension)
    {
        return *(CPdfRichTextStyle**)extension;
    }
    /// <summary>
    /// Casts the image layout to CPdfXObjectLayout before binding, so the image layout must be
    /// usable as that type.
    /// </summary>
    internal unsafe static int BindImageXObject(CPdfImageLayout* layout, CPdfObjectIdentifier* id)
    {
        return CPdfXObjectLayout_BindXObject((CPdfXObjectLayout*)layout, id);
    }
    /// <summary>
    /// Passes default(TPdfPixelFormat) as the format argument along with the bitmap.
    /// </summary>
    internal unsafe static int BindBitmapImage(CPdfImageLayout* layout, TPdfBitmap* bmp)
    {
        return CPdfImageLayout_BindBitmap(layout, default(TPdfPixelFormat), bmp);
    }
    /// <summary>
    /// Replaces the whole current text. The range starts at 0 and its length is read from the block
    /// just before the call, so on an empty block the text is simply inserted at offset 0.
    /// </summary>
    internal unsafe static int WriteTextBlock(CPdfVariableTextBlock* block, ScriptHandle* text, bool useSoftBreaks)
    {
        return CPdfVariableTextBlock_ReplaceText(block, 0uL, CPdfVariableTextBlock_GetLength(block), text, 0L, useSoftBreaks);
    }
    /// <summary>
    /// Reads the layout pointer from the slot's word.
    /// </summary>
    internal unsafe static CPdfImageLayout* ReadImageLayout(ImageLayoutHandle* slot)
    {
        return *(CPdfImageLayout**)slot;
    }
    /// <summary>
    /// Zeroes the slot; ownership of the old layout stays with the caller.
    /// </summary>
    internal unsafe static ImageLayoutHandle* ClearImageLayout(ImageLayoutHandle* slot)
    {
        *(long*)slot = 0L;
        return slot;
    }
    /// <summary>
    /// Reads the text block pointer from the slot.
    /// </summary>
    internal unsafe static CPdfVariableTextBlock* ReadTextBlock(VariableTextBlockHandle* slot)
    {
        return *(CPdfVariableTextBlock**)slot;
    }
    /// <summary>
    /// Zeroes the slot without releasing the block.
    /// </summary>
    internal unsafe static VariableTextBlockHandle* ClearTextBlock(VariableTextBlockHandle* slot)
    {
        *(long*)slot = 0L;
        return slot;
    }
    /// <summary>
    /// Reads the form content layout pointer from the slot.
    /// </summary>
    internal unsafe static CPdfFormContentLayout* ReadFormContentLayout(FormContentLayoutHandle* slot)
    {
        return *(CPdfFormContentLayout**)slot;
    }
    /// <summary>
    /// Zeroes the slot without releasing the layout.
    /// </summary>
    internal unsafe static FormContentLayoutHandle* ClearFormContentLayout(FormContentLayoutHandle* slot)
    {
        *(long*)slot = 0L;
        return slot;
    }
    /// <summary>
    /// Returns lhd's result for layout unchanged.
    /// </summary>
    internal unsafe static mc* ResolveContentLayout(mc* layout)
    {
        return lhd(layout);
    }
    /// <summary>
    /// Reads the slot's word as an mc pointer.
    /// </summary>
    internal unsafe static mc* ReadContentHandle(nj* slot)
    {
        return *(mc**)slot;
    }
    /// <summary>
    /// Eight bytes per element from the base in the array's first word; position is unchecked.
    /// </summary>
    internal unsafe static nj* OffsetIterationSlot(nn* array, ulong position)
    {
        return (nj*)((long)(position * 8) + *(long*)array);
    }
    /// <summary>
    /// Same address as OffsetIterationSlot.
    /// </summary>
    internal unsafe static nj* OffsetIterationSlotAlt(nn* array, ulong position)
    {
        return (nj*)((long)(position * 8) + *(long*)array);
    }
    /// <summary>
    /// Empty placement delete for this tag type.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* where, bk.__clr_placement_new_t tag)
    {
    }
    /// <summary>
    /// Returns where unchanged.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* where, bk.__clr_placement_new_t tag)
    {
        return where;
    }
    /// <summary>
    /// Reinterprets graphics as a uk pointer and passes it to uk_Release; nothing else happens
    /// here.
    /// </summary>
    internal unsafe static void ReleaseGraphicsHandle(jg* graphics)
    {
        uk_Release((uk*)graphics);
    }
    /// <summary>
    /// Same as ReleaseGraphicsHandle, for a ui pointer.
    /// </summary>
    internal unsafe static void ReleaseBufferHandle(ui* buffer)
    {
        uk_Release((uk*)buffer);
    }
    /// <summary>
    /// Same big-endian packing as the other variants.
    /// </summary>
    internal static uint PackBigEndianUInt32Alt3(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint)b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }
    /// <summary>
    /// Reads the signal pointer from the slot's word.
    /// </summary>
    internal unsafe static CPdfCancellationSignalImpl* ReadCancellationSignal(CancellationSignalImplHandle* slot)
    {
        return *(CPdfCancellationSignalImpl**)slot;
    }
    /// <summary>
    /// Stores obj as is and returns the slot. The previous pointer is overwritten without being
    /// released.
    /// </summary>
    internal unsafe static CancellationSignalImplHandle* WriteCancellationSignal(CancellationSignalImplHandle* slot, CPdfCancellationSignalImpl* obj)
    {
        *(long*)slot = (long)obj;
        return slot;
    }
    /// <summary>
    /// Same handle round trip as ReadOptionalContentWeakRef, casting the target to ValueType. A
    /// zero slot throws, and an unset target returns null.
    /// </summary>
    [SecuritySafeCritical]


    internal unsafe static ValueType ReadValueTypeRef(PageUnit* slot)
    {
        IntPtr handle;
        *(IntPtr*)(&handle) = *(IntPtr*)slot;
        GCHandle gcHandle = (GCHandle)handle;
        return (ValueType)gcHandle.Target;
    }
    /// <summary>
    /// Sets the target of the handle already in the slot; the slot word is not changed.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]


    internal unsafe static PageUnit* WriteValueTypeRef(PageUnit* slot, ValueType value)
    {
        IntPtr handle;
        *(IntPtr*)(&handle) = *(IntPtr*)slot;
        GCHandle gcHandle = (GCHandle)handle;
        gcHandle.Target = value;
        return slot;
    }
    /// <summary>
    /// Frees the handle first, then zeroes the slot that located it.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]


    internal unsafe static void FreeValueTypeRef(PageUnit* slot)
    {
        IntPtr handle;
        *(IntPtr*)(&handle) = *(IntPtr*)slot;
        GCHandle gcHandle = (GCHandle)handle;
        gcHandle.Free();
        *(long*)slot = 0L;
    }
    /// <summary>
    /// Creates an empty Normal handle; the slot must not already hold a live handle.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]


    internal unsafe static PageUnit* AllocValueTypeRef(PageUnit* slot)
    {
        IntPtr handle = (nint)GCHandle.Alloc(null);
        *(long*)slot = (long)handle.ToPointer();
        return slot;
    }
    /// <summary>
    /// Passes buffer straight to uk_Release.
    /// </summary>
    internal unsafe static void ReleaseNativeBuffer(uk* buffer)
    {
        uk_Release(buffer);
    }
    /// <summary>
    /// Empty placement delete for this tag type.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* where, ac.__clr_placement_new_t tag)
    {
    }
    /// <summary>
    /// Returns where unchanged.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* where, ac.__clr_placement_new_t tag)
    {
        return where;
    }
    /// <summary>
    /// Same big-endian packing as the other variants.
    /// </summary>
    internal static uint PackBigEndianUInt32Alt4(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint)b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }
    /// <summary>
    /// The const iterator's word is the Range pointer.
    /// </summary>
    internal unsafe static CPdfLogicalStructureFragment.Range* ReadFragmentRange(FragmentRangeCollection.ConstIterator* iterator)
    {
        return *(CPdfLogicalStructureFragment.Range**)iterator;
    }
    /// <summary>
    /// Compares stored words only, like IteratorsDiffer.
    /// </summary>
    internal unsafe static bool ConstIteratorsDiffer(FragmentRangeCollection.ConstIterator* iterator, FragmentRangeCollection.ConstIterator* it)
    {
        return *(long*)iterator != *(long*)it;
    }
    /// <summary>
    /// Turning a mutable iterator into a const one is just a copy of its word.
    /// </summary>
    internal unsafe static FragmentRangeCollection.ConstIterator* AssignConstIteratorFromIterator(FragmentRangeCollection.ConstIterator* constIterator, FragmentRangeCollection.Iterator* it)
    {
        *(long*)constIterator = *(long*)it;
        return constIterator;
    }
    /// <summary>
    /// Zeroes the iterator; the collection argument is not read.
    /// </summary>
    internal unsafe static FragmentRangeCollection.Iterator* ResetIterator(FragmentRangeCollection* collection, FragmentRangeCollection.Iterator* iterator)
    {
        *(long*)iterator = 0L;
        return iterator;
    }
    /// <summary>
    /// The const iterator's word is the quadrilateral pointer.
    /// </summary>
    internal unsafe static CPdfQuadrilateral* ReadQuadrilateral(QuadrilateralCollection.ConstIterator* iterator)
    {
        return *(CPdfQuadrilateral**)iterator;
    }
    /// <summary>
    /// Differ only when the stored words differ.
    /// </summary>
    internal unsafe static bool QuadrilateralConstIteratorsDiffer(QuadrilateralCollection.ConstIterator* iterator, QuadrilateralCollection.ConstIterator* it)
    {
        return *(long*)iterator != *(long*)it;
    }
    /// <summary>
    /// Copies the mutable iterator's word into the const iterator.
    /// </summary>
    internal unsafe static QuadrilateralCollection.ConstIterator* AssignQuadrilateralConstIterator(QuadrilateralCollection.ConstIterator* constIterator, QuadrilateralCollection.Iterator* it)
    {
        *(long*)constIterator = *(long*)it;
        return constIterator;
    }
    /// <summary>
    /// Zeroes the iterator without reading the collection.
    /// </summary>
    internal unsafe static QuadrilateralCollection.Iterator* ResetQuadrilateralIterator(QuadrilateralCollection* collection, QuadrilateralCollection.Iterator* iterator)
    {
        *(long*)iterator = 0L;
        return iterator;
    }
    /// <summary>
    /// Stores the node address in the iterator.
    /// </summary>
    internal unsafe static FragmentRangeCollection.Iterator* SetIteratorNode(FragmentRangeCollection.Iterator* iterator, FragmentRangeCollection.Node* pn)
    {
        *(long*)iterator = (long)pn;
        return iterator;
    }
    /// <summary>
    /// Stores the node address, as SetIteratorNode does for ranges.
    /// </summary>
    internal unsafe static QuadrilateralCollection.Iterator* SetQuadrilateralIteratorNode(QuadrilateralCollection.Iterator* iterator, QuadrilateralCollection.Node* pn)
    {
        *(long*)iterator = (long)pn;
        return iterator;
    }
    /// <summary>
    /// Empty placement delete for this tag type.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* where, az.__clr_placement_new_t tag)
    {
    }
    /// <summary>
    /// Returns where unchanged.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* where, az.__clr_placement_new_t tag)
    {
        return where;
    }
    /// <summary>
    /// Same big-endian packing as the other variants.
    /// </summary>
    internal static uint PackBigEndianUInt32Alt5(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint)b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }
    /// <summary>
    /// Always runs CPdfLock_Destruct first, then frees the storage with size 48 only when bit 0 of
    /// flags is set. Flags 0 leaves the memory to the caller, while 1 or 3 destroys and frees. The
    /// same pointer is returned either way and must not be dereferenced after a free.
    /// </summary>
    internal unsafe static void* ReleaseLock(CPdfLock* syncLock, uint flags)
    {
        CPdfLock_Destruct(syncLock);
        if ((flags & 1u) != 0)
        {
            delete(syncLock, 48uL);
        }
        return (void*)syncLock;
    }
    /// <summary>
    /// Empty placement delete for this tag type.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* where, ag.__clr_placement_new_t tag)
    {
    }
    /// <summary>
    /// Returns where unchanged.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* where, ag.__clr_placement_new_t tag)
    {
        return where;
    }
    /// <summary>
    /// Same big-endian packing as the other variants.
    /// </summary>
    internal static uint PackBigEndianUInt32Alt6(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint)b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }
    /// <summary>
    /// Same destroy-then-maybe-free pattern as ReleaseLock, using CPdfDestination_Destruct and a
    /// size of 96 when bit 0 is set.
    /// </summary>
    internal unsafe static void* ReleaseDestination(CPdfDestination* destination, uint flags)
    {
        CPdfDestination_Destruct(destination);
        if ((flags & 1u) != 0)
        {
            delete(destination, 96uL);
        }
        return (void*)destination;
    }
    /// <summary>
    /// Empty placement delete for this tag type.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* where, bl.__clr_placement_new_t tag)
    {
    }
    /// <summary>
    /// Returns where unchanged.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* where, bl.__clr_placement_new_t tag)
    {
        return where;
    }
    /// <summary>
    /// Runs only the CPdfRefObjectBase destructor through a base-pointer cast; no storage is freed
    /// here.
    /// </summary>
    internal unsafe static void ReleaseAsyncTaskObserver(CPdfAsyncTaskObserver* observer)
    {
        CPdfRefObjectBase_Destruct((CPdfRefObjectBase*)observer);
    }
    /// <summary>
    /// Returns true for any object, including null.
    /// </summary>
    internal unsafe static bool IsIndirectDataReady(CPdfIndirectObjectWithData* indirectObject)
    {
        return true;
    }
    /// <summary>
    /// Always returns -999; data is never written.
    /// </summary>
    internal unsafe static int ReturnUnsupportedImageData(CPdfIndirectObjectWithData* indirectObject, IPdfImageData* data)
    {
        return -999;
    }
    /// <summary>
    /// Returns true regardless of the object.
    /// </summary>
    internal unsafe static bool IsIndirectObjectLoaded(CPdfIndirectObjectWithData* indirectObject)
    {
        return true;
    }
    /// <summary>
    /// Runs the CPdfIndirectObjectWithData destructor on the stream without freeing its storage.
    /// </summary>
    internal unsafe static void ReleaseStreamObject(CPdfStream* stream)
    {
        CPdfIndirectObjectWithData_Destruct((CPdfIndirectObjectWithData*)stream);
    }
    /// <summary>
    /// Same big-endian packing as the other variants.
    /// </summary>
    internal static uint PackBigEndianUInt32Alt7(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint)b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }
    /// <summary>
    /// Does nothing; the event and the code are ignored.
    /// </summary>
    internal unsafe static void DispatchEvent(CPdfEvent* pdfEvent, int code)
    {
    }
    /// <summary>
    /// Returns range unchanged.
    /// </summary>
    internal unsafe static CPdfDocument.PageRange* IdentityPageRange(CPdfDocument.PageRange* range)
    {
        return range;
    }
    /// <summary>
    /// Forwards every argument unchanged and inserts 0 as the third argument of the native call.
    /// </summary>
    internal unsafe static int OpenDocumentAsync(CPdfDocumentEnvironment* environment, ScriptHandle* path, CPdfDocument** result, CPdfCancellationSignal* cancellationSignal, CPdfAsyncTaskObserver* observer, IPdfRefObject** taskHanle)
    {
        return CPdfDocumentEnvironment_OpenDocumentAsync(environment, path, 0uL, result, cancellationSignal, observer, taskHanle);
    }
    /// <summary>
    /// Forwards with 0 and true inserted before result.
    /// </summary>
    internal unsafe static int OpenFileDocument(CPdfDocumentEnvironment* environment, CPdfFile* file, CPdfDocument** result)
    {
        return CPdfDocumentEnvironment_OpenFileDocument(environment, file, 0uL, true, result);
    }
    /// <summary>
    /// The file is not read. Only 12, 13, 28 and 30 are translated, and every other code passes
    /// through: for example, 30 becomes -993 and 5 stays 5.
    /// </summary>
    internal unsafe static int MapWin32FileError(CPdfFileWin* file, int defaultError)
    {
        return defaultError switch
        {
            12 => -1000,
            13 or 30 => -993,
            28 => -988,
            _ => defaultError,
        };
    }
    internal unsafe static CPdfProgressListenerImpl* CreateProgressListener(IProgress<float> progress)
    {
        CPdfProgressListenerImpl* listener = (CPdfProgressListenerImpl*)@new(88uL);
        bool constructed = false;
        CPdfProgressListenerImpl* result;
        try
        {
            if (listener != null)
            {
                result = CPdfProgressListenerImpl_Construct(listener, progress, 1);
            }
            else
            {
                result = null;
            }
            // The flag is set only after construction returns, so an exception from
            // CPdfProgressListenerImpl_Construct leaves it false.
            constructed = true;
        }
        finally
        {
            // On that failure path the raw storage is freed with the same size, and the exception
            // keeps propagating.
            if (!constructed)
            {
                delete(listener, 88uL);
            }
        }
        return result;
    }
    /// <summary>
    /// Always returns 0; neither argument is read.
    /// </summary>
    internal unsafe static int GetProgressTaskResult(CPdfProgressListenerImpl* listener, CPdfAsyncTask* task)
    {
        return 0;
    }
    /// <summary>
    /// Does nothing with the failure.
    /// </summary>
    internal unsafe static void OnProgressTaskFailed(CPdfProgressListenerImpl* listener, CPdfAsyncTask* task, int error)
    {
    }
    /// <summary>
    /// Does nothing.
    /// </summary>
    internal unsafe static void ResetDocumentObserver(CPdfDocumentObserverImpl* observer)
    {
    }
    /// <summary>
    /// Runs the CPdfOperatorExecutor destructor on the executor; storage is not freed.
    /// </summary>
    internal unsafe static void ReleaseGraphicsOperatorExecutor(CPdfGraphicsOperatorExecutor* executor)
    {
        CPdfOperatorExecutor_Destruct((CPdfOperatorExecutor*)executor);
    }
    /// <summary>
    /// Reads the optional content pointer from the slot's word.
    /// </summary>
    internal unsafe static CPdfOptionalContent* ReadOptionalContentPointer(OptionalContentHandle* slot)
    {
        return *(CPdfOptionalContent**)slot;
    }
    /// <summary>
    /// Same read as ReadOptionalContentPointer.
    /// </summary>
    internal unsafe static CPdfOptionalContent* ReadOptionalContentPointerAlt(OptionalContentHandle* slot)
    {
        return *(CPdfOptionalContent**)slot;
    }
    /// <summary>
    /// Zeroes the slot without releasing the object.
    /// </summary>
    internal unsafe static OptionalContentHandle* ClearOptionalContentPointer(OptionalContentHandle* slot)
    {
        *(long*)slot = 0L;
        return slot;
    }
    /// <summary>
    /// The array's first word is the pointer to its first PageRange.
    /// </summary>
    internal unsafe static CPdfDocument.PageRange* ReadPageRangePointer(PageRangeArray* array)
    {
        return *(CPdfDocument.PageRange**)array;
    }
    /// <summary>
    /// Frees the buffer only when its pointer is nonzero. The array's word is not reset, so the
    /// caller has to clear or discard the array after this call.
    /// </summary>
    internal unsafe static void FreeNativeBuffer(PageRangeArray* array)
    {
        ulong address = (ulong)*(long*)array;
        if (address != 0)
        {
            free(address);
        }
    }
    /// <summary>
    /// Reads the listener pointer from the slot.
    /// </summary>
    internal unsafe static CPdfProgressListenerImpl* ReadProgressListener(ProgressListenerHandle* slot)
    {
        return *(CPdfProgressListenerImpl**)slot;
    }
    /// <summary>
    /// Same read as ReadProgressListener.
    /// </summary>
    internal unsafe static CPdfProgressListenerImpl* ReadProgressListenerAlt(ProgressListenerHandle* slot)
    {
        return *(CPdfProgressListenerImpl**)slot;
    }
    /// <summary>
    /// Stores obj and overwrites any previous pointer without releasing it.
    /// </summary>
    internal unsafe static ProgressListenerHandle* WriteProgressListener(ProgressListenerHandle* slot, CPdfProgressListenerImpl* obj)
    {
        *(long*)slot = (long)obj;
        return slot;
    }
    /// <summary>
    /// Reads the cancellation signal pointer from the slot.
    /// </summary>
    internal unsafe static CPdfCancellationSignal* ReadCancellationSignalPointer(CancellationSignalHandle* slot)
    {
        return *(CPdfCancellationSignal**)slot;
    }
    /// <summary>
    /// Stores obj over the previous value.
    /// </summary>
    internal unsafe static CancellationSignalHandle* WriteCancellationSignalPointer(CancellationSignalHandle* slot, CPdfCancellationSignal* obj)
    {
        *(long*)slot = (long)obj;
        return slot;
    }
    /// <summary>
    /// Converts the slot's word back to its GCHandle and casts the target to the observer type. A
    /// zero slot throws InvalidOperationException, and an unset target returns null.
    /// </summary>
    [SecuritySafeCritical]


    internal unsafe static PDF.Document.Observer ReadDocumentObserverRef(VertexRef* slot)
    {
        IntPtr handle;
        *(IntPtr*)(&handle) = *(IntPtr*)slot;
        GCHandle gcHandle = (GCHandle)handle;
        return (PDF.Document.Observer)gcHandle.Target;
    }
    /// <summary>
    /// Replaces the target in place; the slot word stays the same.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]


    internal unsafe static VertexRef* WriteDocumentObserverRef(VertexRef* slot, PDF.Document.Observer observer)
    {
        IntPtr handle;
        *(IntPtr*)(&handle) = *(IntPtr*)slot;
        GCHandle gcHandle = (GCHandle)handle;
        gcHandle.Target = observer;
        return slot;
    }
    /// <summary>
    /// Frees the handle, then zeroes the slot, so later reads throw until the next allocation.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]


    internal unsafe static void FreeDocumentObserverRef(VertexRef* slot)
    {
        IntPtr handle;
        *(IntPtr*)(&handle) = *(IntPtr*)slot;
        GCHandle gcHandle = (GCHandle)handle;
        gcHandle.Free();
        *(long*)slot = 0L;
    }
    /// <summary>
    /// Puts a new empty Normal handle in the slot; the slot must not already hold a live handle.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]


    internal unsafe static VertexRef* AllocDocumentObserverRef(VertexRef* slot)
    {
        IntPtr handle = (nint)GCHandle.Alloc(null);
        *(long*)slot = (long)handle.ToPointer();
        return slot;
    }
    /// <summary>
    /// Casts the handle's target to IProgress&lt;float&gt;. A zero slot throws, and an unset target
    /// gives null.
    /// </summary>
    [SecuritySafeCritical]


    internal unsafe static IProgress<float> ReadProgressRef(ViewFrame* slot)
    {
        IntPtr handle;
        *(IntPtr*)(&handle) = *(IntPtr*)slot;
        GCHandle gcHandle = (GCHandle)handle;
        return (IProgress<float>)gcHandle.Target;
    }
    /// <summary>
    /// Retargets the existing handle to progress.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]


    internal unsafe static ViewFrame* WriteProgressRef(ViewFrame* slot, IProgress<float> progress)
    {
        IntPtr handle;
        *(IntPtr*)(&handle) = *(IntPtr*)slot;
        GCHandle gcHandle = (GCHandle)handle;
        gcHandle.Target = progress;
        return slot;
    }
    /// <summary>
    /// Frees the handle, then clears the slot.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]


    internal unsafe static void FreeProgressRef(ViewFrame* slot)
    {
        IntPtr handle;
        *(IntPtr*)(&handle) = *(IntPtr*)slot;
        GCHandle gcHandle = (GCHandle)handle;
        gcHandle.Free();
        *(long*)slot = 0L;
    }
    /// <summary>
    /// Allocates an empty handle for a later WriteProgressRef.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]


    internal unsafe static ViewFrame* AllocProgressRef(ViewFrame* slot)
    {
        IntPtr handle = (nint)GCHandle.Alloc(null);
        *(long*)slot = (long)handle.ToPointer();
        return slot;
    }
    /// <summary>
    /// Casts the handle's target to Stream. The slot must hold a handle created by AllocStreamRef
    /// and not yet freed.
    /// </summary>
    [SecuritySafeCritical]


    internal unsafe static Stream ReadStreamRef(KeyRecord* slot)
    {
        IntPtr handle;
        *(IntPtr*)(&handle) = *(IntPtr*)slot;
        GCHandle gcHandle = (GCHandle)handle;
        return (Stream)gcHandle.Target;
    }
    /// <summary>
    /// Retargets the existing handle. While it is set, the stream stays reachable through the
    /// Normal handle.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]


    internal unsafe static KeyRecord* WriteStreamRef(KeyRecord* slot, Stream stream)
    {
        IntPtr handle;
        *(IntPtr*)(&handle) = *(IntPtr*)slot;
        GCHandle gcHandle = (GCHandle)handle;
        gcHandle.Target = stream;
        return slot;
    }
    /// <summary>
    /// Frees the handle, then zeroes the slot, releasing the hold on the stream.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]


    internal unsafe static void FreeStreamRef(KeyRecord* slot)
    {
        IntPtr handle;
        *(IntPtr*)(&handle) = *(IntPtr*)slot;
        GCHandle gcHandle = (GCHandle)handle;
        gcHandle.Free();
        *(long*)slot = 0L;
    }
    /// <summary>
    /// Allocates an empty handle; write a stream before reading it back.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]


    internal unsafe static KeyRecord* AllocStreamRef(KeyRecord* slot)
    {
        IntPtr handle = (nint)GCHandle.Alloc(null);
        *(long*)slot = (long)handle.ToPointer();
        return slot;
    }
    /// <summary>
    /// Reads the document pointer from the slot.
    /// </summary>
    internal unsafe static CPdfDocument* ReadDocumentPointer(PdfDocumentHandle* slot)
    {
        return *(CPdfDocument**)slot;
    }
    /// <summary>
    /// Same read as ReadDocumentPointer.
    /// </summary>
    internal unsafe static CPdfDocument* ReadDocumentPointerAlt(PdfDocumentHandle* slot)
    {
        return *(CPdfDocument**)slot;
    }
    /// <summary>
    /// Zeroes the slot without releasing the document.
    /// </summary>
    internal unsafe static PdfDocumentHandle* ClearDocumentPointer(PdfDocumentHandle* slot)
    {
        *(long*)slot = 0L;
        return slot;
    }
    /// <summary>
    /// Reads the dictionary pointer from the slot.
    /// </summary>
    internal unsafe static CPdfDictionary* ReadDictionaryPointer(DictionaryHandle* slot)
    {
        return *(CPdfDictionary**)slot;
    }
    /// <summary>
    /// Same read as ReadDictionaryPointer.
    /// </summary>
    internal unsafe static CPdfDictionary* ReadDictionaryPointerAlt(DictionaryHandle* slot)
    {
        return *(CPdfDictionary**)slot;
    }
    /// <summary>
    /// Zeroes the slot without releasing the dictionary.
    /// </summary>
    internal unsafe static DictionaryHandle* ClearDictionaryPointer(DictionaryHandle* slot)
    {
        *(long*)slot = 0L;
        return slot;
    }
    /// <summary>
    /// Reads the configuration pointer from the slot.
    /// </summary>
    internal unsafe static CPdfOptionalContentConfiguration* ReadOptionalContentConfiguration(OptionalContentConfigurationHandle* slot)
    {
        return *(CPdfOptionalContentConfiguration**)slot;
    }
    /// <summary>
    /// Reads the file pointer from the slot.
    /// </summary>
    internal unsafe static CPdfFile* ReadFilePointer(FileHandle* slot)
    {
        return *(CPdfFile**)slot;
    }
    /// <summary>
    /// Same read as ReadFilePointer.
    /// </summary>
    internal unsafe static CPdfFile* ReadFilePointerAlt(FileHandle* slot)
    {
        return *(CPdfFile**)slot;
    }
    /// <summary>
    /// Zeroes the slot; the file is not released.
    /// </summary>
    internal unsafe static FileHandle* ClearFilePointer(FileHandle* slot)
    {
        *(long*)slot = 0L;
        return slot;
    }
    /// <summary>
    /// Reads the event pointer from the slot.
    /// </summary>
    internal unsafe static CPdfConsoleExecEvent* ReadConsoleExecEvent(ConsoleExecEventHandle* slot)
    {
        return *(CPdfConsoleExecEvent**)slot;
    }
    /// <summary>
    /// Same read as ReadConsoleExecEvent.
    /// </summary>
    internal unsafe static CPdfConsoleExecEvent* ReadConsoleExecEventAlt(ConsoleExecEventHandle* slot)
    {
        return *(CPdfConsoleExecEvent**)slot;
    }
    /// <summary>
    /// Stores obj over the previous value without releasing it.
    /// </summary>
    internal unsafe static ConsoleExecEventHandle* WriteConsoleExecEvent(ConsoleExecEventHandle* slot, CPdfConsoleExecEvent* obj)
    {
        *(long*)slot = (long)obj;
        return slot;
    }
    /// <summary>
    /// Eight bytes per element from the base in the array's first word, so position 2 gives base
    /// plus 16. Position is unchecked.
    /// </summary>
    internal unsafe static CPdfObjectIdentifier* OffsetObjectIdentifierSlot(ObjectIdentifierArray* array, ulong position)
    {
        return (CPdfObjectIdentifier*)((long)(position * 8) + *(long*)array);
    }
    /// <summary>
    /// Same 8-byte stride; position 1 lands 8 bytes past the base.
    /// </summary>
    internal unsafe static SignatureHandle* OffsetFunctionSlot(SignatureArray* array, ulong position)
    {
        return (SignatureHandle*)((long)(position * 8) + *(long*)array);
    }
    /// <summary>
    /// Calls SignatureHandle_Release first, then frees the 8-byte slot storage only when bit 0 of
    /// flags is set. The pointer is returned either way.
    /// </summary>
    internal unsafe static void* ReleaseFunction(SignatureHandle* slot, uint flags)
    {
        SignatureHandle_Release(slot);
        if ((flags & 1u) != 0)
        {
            delete(slot, 8uL);
        }
        return (void*)slot;
    }
    /// <summary>
    /// Equal exactly when the stored words match, so two zeroed iterators are equal.
    /// </summary>
    internal unsafe static bool TreeHandlesEqual(HandleWrapper.ObjectIdentifierIterator* iterator, HandleWrapper.ObjectIdentifierIterator* it)
    {
        return *(long*)iterator == *(long*)it;
    }
    /// <summary>
    /// Same address as OffsetObjectIdentifierSlot.
    /// </summary>
    internal unsafe static CPdfObjectIdentifier* OffsetObjectIdentifierSlotAlt(ObjectIdentifierArray* array, ulong position)
    {
        return (CPdfObjectIdentifier*)((long)(position * 8) + *(long*)array);
    }
    /// <summary>
    /// Same address as OffsetFunctionSlot.
    /// </summary>
    internal unsafe static SignatureHandle* OffsetFunctionSlotAlt(SignatureArray* array, ulong position)
    {
        return (SignatureHandle*)((long)(position * 8) + *(long*)array);
    }
    /// <summary>
    /// Releases through FilterHandle_Release, then frees 8 bytes only if bit 0 of flags is set.
    /// </summary>
    internal unsafe static void* ReleaseFilterHandle(FilterHandle* slot, uint flags)
    {
        FilterHandle_Release(slot);
        if ((flags & 1u) != 0)
        {
            delete(slot, 8uL);
        }
        return (void*)slot;
    }
    /// <summary>
    /// Reads the filter pointer from the slot.
    /// </summary>
    internal unsafe static CPdfFilter* ReadFilterPointer(FilterHandle* slot)
    {
        return *(CPdfFilter**)slot;
    }
    /// <summary>
    /// Empty placement delete for this tag type.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* where, aa.__clr_placement_new_t tag)
    {
    }
    /// <summary>
    /// Returns where unchanged.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* where, aa.__clr_placement_new_t tag)
    {
        return where;
    }
    /// <summary>
    /// Returns where unchanged for this tag type.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* where, ay.__clr_placement_new_t tag)
    {
        return where;
    }
    /// <summary>
    /// Passes the same matrix as both operands of CPdfMatrix_IsEqual, so the result is whatever
    /// that comparison reports for a matrix against itself.
    /// </summary>
    internal unsafe static bool IsMatrixValid(CPdfMatrix* matrix)
    {
        return CPdfMatrix_IsEqual(matrix, matrix);
    }
    /// <summary>
    /// Same big-endian packing as the other variants.
    /// </summary>
    internal static uint PackBigEndianUInt32Alt8(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint)b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }
    /// <summary>
    /// Forwards every argument and inserts false as the second argument of the native render call.
    /// </summary>
    internal unsafe static int RenderInkAnnotation(CPdfInkAnnotation* annotation, CPdfGraphics* graphics, msdraw.IncrementalIterationHandle* pIncrementalHandle, uint* pColor)
    {
        return CPdfInkAnnotation_Render(annotation, false, graphics, pIncrementalHandle, pColor);
    }
    /// <summary>
    /// Reads the rich text pointer from the slot.
    /// </summary>
    internal unsafe static CPdfPageRichText* ReadPageRichText(PageRichTextHandle* slot)
    {
        return *(CPdfPageRichText**)slot;
    }
    /// <summary>
    /// Same read as ReadPageRichText.
    /// </summary>
    internal unsafe static CPdfPageRichText* ReadPageRichTextAlt(PageRichTextHandle* slot)
    {
        return *(CPdfPageRichText**)slot;
    }
    /// <summary>
    /// Zeroes the slot without releasing the rich text.
    /// </summary>
    internal unsafe static PageRichTextHandle* ClearPageRichText(PageRichTextHandle* slot)
    {
        *(long*)slot = 0L;
        return slot;
    }
    /// <summary>
    /// Converts the slot's word back to its GCHandle and casts the target to a weak page reference.
    /// The handle keeps the WeakReference object itself alive, not the page.
    /// </summary>
    [SecuritySafeCritical]


    internal unsafe static WeakReference<PDF.Page> ReadPageWeakRef(VolumeKey* slot)
    {
        IntPtr handle;
        *(IntPtr*)(&handle) = *(IntPtr*)slot;
        GCHandle gcHandle = (GCHandle)handle;
        return (WeakReference<PDF.Page>)gcHandle.Target;
    }
    /// <summary>
    /// Retargets the existing handle to the new weak reference.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]


    internal unsafe static VolumeKey* WritePageWeakRef(VolumeKey* slot, WeakReference<PDF.Page> reference)
    {
        IntPtr handle;
        *(IntPtr*)(&handle) = *(IntPtr*)slot;
        GCHandle gcHandle = (GCHandle)handle;
        gcHandle.Target = reference;
        return slot;
    }
    /// <summary>
    /// Frees the handle, then zeroes the slot.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]


    internal unsafe static void FreePageRef(VolumeKey* slot)
    {
        IntPtr handle;
        *(IntPtr*)(&handle) = *(IntPtr*)slot;
        GCHandle gcHandle = (GCHandle)handle;
        gcHandle.Free();
        *(long*)slot = 0L;
    }
    /// <summary>
    /// Allocates an empty Normal handle; the slot must not hold a live one.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]


    internal unsafe static VolumeKey* AllocPageRef(VolumeKey* slot)
    {
        IntPtr handle = (nint)GCHandle.Alloc(null);
        *(long*)slot = (long)handle.ToPointer();
        return slot;
    }
    /// <summary>
    /// Reads the bitmap implementation pointer from the slot.
    /// </summary>
    internal unsafe static CPdfBitmapImpl* ReadBitmapImpl(BitmapImplHandle* slot)
    {
        return *(CPdfBitmapImpl**)slot;
    }
    /// <summary>
    /// Same read as ReadBitmapImpl.
    /// </summary>
    internal unsafe static CPdfBitmapImpl* ReadBitmapImplAlt(BitmapImplHandle* slot)
    {
        return *(CPdfBitmapImpl**)slot;
    }
    /// <summary>
    /// Stores obj over the previous pointer.
    /// </summary>
    internal unsafe static BitmapImplHandle* SetBitmapImpl(BitmapImplHandle* slot, CPdfBitmapImpl* obj)
    {
        *(long*)slot = (long)obj;
        return slot;
    }
    /// <summary>
    /// Zeroes the slot without releasing the bitmap.
    /// </summary>
    internal unsafe static BitmapImplHandle* ClearBitmapImpl(BitmapImplHandle* slot)
    {
        *(long*)slot = 0L;
        return slot;
    }
    /// <summary>
    /// Casts the handle's target to PDF.Bitmap. A zero slot throws, and an unset target gives null.
    /// </summary>
    [SecuritySafeCritical]


    internal unsafe static PDF.Bitmap ReadBitmapRef(StreamRecord* slot)
    {
        IntPtr handle;
        *(IntPtr*)(&handle) = *(IntPtr*)slot;
        GCHandle gcHandle = (GCHandle)handle;
        return (PDF.Bitmap)gcHandle.Target;
    }
    /// <summary>
    /// Retargets the handle already in the slot.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]


    internal unsafe static StreamRecord* WriteBitmapRef(StreamRecord* slot, PDF.Bitmap bitmap)
    {
        IntPtr handle;
        *(IntPtr*)(&handle) = *(IntPtr*)slot;
        GCHandle gcHandle = (GCHandle)handle;
        gcHandle.Target = bitmap;
        return slot;
    }
    /// <summary>
    /// Frees the handle, then zeroes the slot.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]


    internal unsafe static void FreeBitmapRef(StreamRecord* slot)
    {
        IntPtr handle;
        *(IntPtr*)(&handle) = *(IntPtr*)slot;
        GCHandle gcHandle = (GCHandle)handle;
        gcHandle.Free();
        *(long*)slot = 0L;
    }
    /// <summary>
    /// Allocates an empty handle for a later WriteBitmapRef.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]


    internal unsafe static StreamRecord* AllocBitmapRef(StreamRecord* slot)
    {
        IntPtr handle = (nint)GCHandle.Alloc(null);
        *(long*)slot = (long)handle.ToPointer();
        return slot;
    }
    /// <summary>
    /// One 8-byte AnnotationHandle per element from the array's base; position is unchecked.
    /// </summary>
    internal unsafe static AnnotationHandle* OffsetPageSlot(AnnotationArray* array, ulong position)
    {
        return (AnnotationHandle*)((long)(position * 8) + *(long*)array);
    }
    /// <summary>
    /// Reads the page pointer from the slot.
    /// </summary>
    internal unsafe static CPdfPage* ReadPagePointer(PageHandle* slot)
    {
        return *(CPdfPage**)slot;
    }
    /// <summary>
    /// Same read as ReadPagePointer.
    /// </summary>
    internal unsafe static CPdfPage* ReadPagePointerAlt(PageHandle* slot)
    {
        return *(CPdfPage**)slot;
    }
    /// <summary>
    /// Zeroes the slot without releasing the page.
    /// </summary>
    internal unsafe static PageHandle* ClearPagePointer(PageHandle* slot)
    {
        *(long*)slot = 0L;
        return slot;
    }
    /// <summary>
    /// Reads the page layout pointer from the slot.
    /// </summary>
    internal unsafe static CPdfPageLayout* ReadPageLayout(PageLayoutHandle* slot)
    {
        return *(CPdfPageLayout**)slot;
    }
    /// <summary>
    /// Zeroes the slot; the layout is not released.
    /// </summary>
    internal unsafe static PageLayoutHandle* ClearPageLayout(PageLayoutHandle* slot)
    {
        *(long*)slot = 0L;
        return slot;
    }
    /// <summary>
    /// Unlike the slot helpers, position is not scaled here, because it is a byte offset: position
    /// 3 from base 0x1000 gives 0x1003.
    /// </summary>
    internal unsafe static sbyte* OffsetByteCursor(NativeStringHandle* slot, ulong position)
    {
        return (sbyte*)(*(long*)slot + (long)position);
    }
    /// <summary>
    /// Releases through AnnotationHandle_Release, then frees 8 bytes only when bit 0 of flags is
    /// set.
    /// </summary>
    internal unsafe static void* DisposeAnnotationHandle(AnnotationHandle* slot, uint flags)
    {
        AnnotationHandle_Release(slot);
        if ((flags & 1u) != 0)
        {
            delete(slot, 8uL);
        }
        return (void*)slot;
    }
    /// <summary>
    /// Same address as OffsetPageSlot.
    /// </summary>
    internal unsafe static AnnotationHandle* OffsetPageSlotAlt(AnnotationArray* array, ulong position)
    {
        return (AnnotationHandle*)((long)(position * 8) + *(long*)array);
    }
    /// <summary>
    /// Same unscaled byte offset as OffsetByteCursor.
    /// </summary>
    internal unsafe static sbyte* OffsetByteCursorAlt(NativeStringHandle* slot, ulong position)
    {
        return (sbyte*)(*(long*)slot + (long)position);
    }
    /// <summary>
    /// Empty placement delete for this tag type.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* where, bp.__clr_placement_new_t tag)
    {
    }
    /// <summary>
    /// Returns where unchanged.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* where, bp.__clr_placement_new_t tag)
    {
        return where;
    }
    /// <summary>
    /// Returns where unchanged for this tag type.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* where, ao.__clr_placement_new_t tag)
    {
        return where;
    }
    /// <summary>
    /// Does nothing; the parser is not stored.
    /// </summary>
    internal unsafe static void AttachParser(CPdfPSInterpreter* interpreter, CPdfParser* parser)
    {
    }
    /// <summary>
    /// Reinterprets instance as an fi pointer and passes it to fi_Release.
    /// </summary>
    internal unsafe static void ReleaseDkObject(dk* instance)
    {
        fi_Release((fi*)instance);
    }
    /// <summary>
    /// Same cast-and-release as ReleaseDkObject.
    /// </summary>
    internal unsafe static void ReleaseDlObject(dl* instance)
    {
        fi_Release((fi*)instance);
    }
    /// <summary>
    /// Runs the CPdfRefObjectBase destructor on the face; storage is not freed.
    /// </summary>
    internal unsafe static void ReleaseFontFace(CPdfFTFace* face)
    {
        CPdfRefObjectBase_Destruct((CPdfRefObjectBase*)face);
    }
    /// <summary>
    /// Same big-endian packing as the other variants.
    /// </summary>
    internal static uint PackBigEndianUInt32Alt9(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint)b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }
    /// <summary>
    /// Always returns -997 without reading the environment or either password.
    /// </summary>
    internal unsafe static int UnsupportedEnvironmentError(IPdfEnvironment* environment, sbyte* password, sbyte* prepPassword)
    {
        return -997;
    }
    /// <summary>
    /// Returns false for every environment.
    /// </summary>
    internal unsafe static bool IsEnvironmentSupported(CPdfDocumentEnvironment* environment)
    {
        return false;
    }
}
