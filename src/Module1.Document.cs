using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
internal partial class Module1
{
    /// <summary>
    /// Placement form: nothing is allocated, and the given address is returned unchanged so
    /// construction happens in caller-owned memory. The size argument is ignored.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, aj.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }
    /// <summary>
    /// Combines four bytes with the first byte most significant. For example, 0x12, 0x34, 0x56,
    /// 0x78 give 0x12345678.
    /// </summary>
    internal static uint PackBigEndianUInt32(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint)b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }
    /// <summary>
    /// Walks each item once, first raising its own change notice and then passing that single item
    /// on to the per-item overload. A null sequence does nothing, and an empty sequence does
    /// nothing after the first MoveNext.
    /// </summary>
    internal unsafe static void NotifyConfigurationChanged(CPdfOptionalContentObserver* a, IEnumerable<PDF.OptionalContent.Item> items)
    {
        if (items != null)
        {
            using IEnumerator<PDF.OptionalContent.Item> enumerator = items.GetEnumerator();
            if (enumerator.MoveNext())
            {
                do
                {
                    enumerator.Current!.OnConfigurationChanged();
                    NotifyConfigurationChanged(a, enumerator.Current!);
                }
                while (enumerator.MoveNext());
            }
        }
    }
    internal unsafe static HandleWrapper.ObjectIdentifierCursor* CopyHandleValue(HandleWrapper.ObjectIdentifierIterator* a, HandleWrapper.ObjectIdentifierCursor* b)
    {
        *(long*)b = *(long*)a;
        return b;
    }
    internal unsafe static CPdfObjectIdentifier* DerefNodePointer(HandleWrapper.ObjectIdentifierCursor* a)
    {
        return *(CPdfObjectIdentifier**)a;
    }
    /// <summary>
    /// Iterators are compared only by the 8-byte node pointer they hold. Two iterators are equal
    /// exactly when they point at the same node.
    /// </summary>
    internal unsafe static bool IteratorsDiffer(HandleWrapper.ObjectIdentifierCursor* a, HandleWrapper.ObjectIdentifierCursor* it)
    {
        return *(long*)a != *(long*)it;
    }
    /// <summary>
    /// Advances by replacing the stored node pointer with the successor returned by the native step
    /// function. The int argument does not affect the result.
    /// </summary>
    internal unsafe static HandleWrapper.ObjectIdentifierCursor* IncrementNodeIterator(HandleWrapper.ObjectIdentifierCursor* a, int A_0)
    {
        *(long*)a = GetNextHandleWrapperNode(*(long*)a);
        return a;
    }
    internal unsafe static CPdfOptionalContentGroup* ReadGroupPointer(OptionalContentGroupHandle* a)
    {
        return *(CPdfOptionalContentGroup**)a;
    }
    internal unsafe static OptionalContentGroupHandle* ClearGroupPointer(OptionalContentGroupHandle* a)
    {
        *(long*)a = 0L;
        return a;
    }
    [SecuritySafeCritical]


    internal unsafe static WeakReference<PDF.OptionalContent> ReadOptionalContentWeakRef(UnicodeCell* a)
    {
        IntPtr intPtr;
        *(IntPtr*)(&intPtr) = *(IntPtr*)a;
        GCHandle gCHandle = (GCHandle)intPtr;
        return (WeakReference<PDF.OptionalContent>)gCHandle.Target;
    }
    [SecurityCritical]
    [DebuggerStepThrough]


    internal unsafe static UnicodeCell* WriteOptionalContentWeakRef(UnicodeCell* a, WeakReference<PDF.OptionalContent> t)
    {
        IntPtr intPtr;
        *(IntPtr*)(&intPtr) = *(IntPtr*)a;
        GCHandle gCHandle = (GCHandle)intPtr;
        gCHandle.Target = t;
        return a;
    }
    /// <summary>
    /// Frees the GCHandle kept in the slot and then zeroes the slot. Zeroing leaves no stale handle
    /// value behind, so a later read sees zero instead of a freed handle. Casting a zero IntPtr to
    /// GCHandle throws InvalidOperationException, so callers must not read or free the slot again
    /// before reallocating it.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]


    internal unsafe static void FreeOptionalContentHandle(UnicodeCell* a)
    {
        IntPtr intPtr;
        *(IntPtr*)(&intPtr) = *(IntPtr*)a;
        GCHandle gCHandle = (GCHandle)intPtr;
        gCHandle.Free();
        *(long*)a = 0L;
    }
    [DebuggerStepThrough]
    [SecuritySafeCritical]


    internal unsafe static UnicodeCell* AllocOptionalContentHandle(UnicodeCell* a)
    {
        IntPtr intPtr = (nint)GCHandle.Alloc(null);
        *(long*)a = (long)intPtr.ToPointer();
        return a;
    }
    /// <summary>
    /// Zeroing the handle gives the empty or end value that comparisons test against.
    /// </summary>
    internal unsafe static HandleWrapper.ObjectIdentifierIterator* ClearTreeHandle(CoreHandle* a, HandleWrapper.ObjectIdentifierIterator* b)
    {
        *(long*)b = 0L;
        return b;
    }
    internal unsafe static CPdfOCGTree* ReadOcgTreePointer(OcgTreeHandle* a)
    {
        return *(CPdfOCGTree**)a;
    }
    internal unsafe static OcgTreeHandle* ClearOcgTreePointer(OcgTreeHandle* a)
    {
        *(long*)a = 0L;
        return a;
    }
    /// <summary>
    /// Computes the address of element number position in an array of 8-byte entries whose base
    /// pointer is stored at the start of the slot. For example, a base of 0x1000 and position 3
    /// give 0x1018. No bounds are checked, so position must be below the element count.
    /// </summary>
    internal unsafe static OcgTreeHandle* OffsetOcgTreeSlot(OcgTreeArray* a, ulong position)
    {
        return (OcgTreeHandle*)((long)(position * 8) + *(long*)a);
    }
    /// <summary>
    /// Points the iterator at the given node. The tree argument is not read.
    /// </summary>
    internal unsafe static HandleWrapper.ObjectIdentifierCursor* SetNodeIteratorTarget(HandleWrapper.ObjectIdentifierCursor* a, HandleWrapper* tree, HandleWrapper.TNode* node)
    {
        *(long*)a = (long)node;
        return a;
    }
    internal unsafe static HandleWrapper.ObjectIdentifierIterator* ClearNodeHandle(HandleWrapper* a, HandleWrapper.ObjectIdentifierIterator* b)
    {
        *(long*)b = 0L;
        return b;
    }
    internal unsafe static OcgTreeHandle* OffsetOcgTreeSlotAlt(OcgTreeArray* a, ulong position)
    {
        return (OcgTreeHandle*)((long)(position * 8) + *(long*)a);
    }
    internal unsafe static HandleWrapper.ObjectIdentifierIterator* SetNodeHandleTarget(HandleWrapper.ObjectIdentifierIterator* a, HandleWrapper* tree, HandleWrapper.TNode* node)
    {
        *(long*)a = (long)node;
        return a;
    }
    /// <summary>
    /// Matching placement delete: it must not free anything, because the placement form never
    /// allocated.
    /// </summary>
    internal static unsafe void delete(void* A_0, void* A_1, bd.__clr_placement_new_t A_2)
    {
    }
    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, bd.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }
    internal static uint PackBigEndianUInt32Alt(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint)b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }
    internal unsafe static CPdfOutlineItem* ReadOutlineItemPointer(OutlineItemHandle* a)
    {
        return *(CPdfOutlineItem**)a;
    }
    internal unsafe static OutlineItemHandle* ClearOutlineItemPointer(OutlineItemHandle* a)
    {
        *(long*)a = 0L;
        return a;
    }
    /// <summary>
    /// Same 8-byte stride addressing as the other slot helpers: position 2 lands 16 bytes past the
    /// stored base. No bounds are checked.
    /// </summary>
    internal unsafe static CPdfOutlineItem** OffsetOutlineItemSlot(OutlineItemSlotArray* a, ulong position)
    {
        return (CPdfOutlineItem**)((long)(position * 8) + *(long*)a);
    }
    internal unsafe static CPdfOutlineItem** OffsetOutlineItemSlotAlt(OutlineItemSlotArray* a, ulong position)
    {
        return (CPdfOutlineItem**)((long)(position * 8) + *(long*)a);
    }
    internal static unsafe void delete(void* A_0, void* A_1, bo.__clr_placement_new_t A_2)
    {
    }
    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, bo.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }
    internal static uint PackBigEndianUInt32Alt2(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint)b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }
    internal unsafe static CPdfLayoutRoot* ToLayoutRoot(CPdfLayoutElement* a)
    {
        return CPdfLayoutElement_AsLayoutRoot(a);
    }
    /// <summary>
    /// Passes a null style, so the block is requested without a rich text style. The styled
    /// overload below passes its own style.
    /// </summary>
    internal unsafe static int GetTextBlock(CPdfLayoutRoot* a, CPdfVariableTextBlock** result)
    {
        return CPdfLayoutRoot_GetTextBlock(a, null, result);
    }
    internal unsafe static int GetStyledTextBlock(CPdfLayoutRoot* a, CPdfRichTextStyle* style, CPdfVariableTextBlock** result)
    {
        return CPdfLayoutRoot_GetTextBlock(a, style, result);
    }
    internal unsafe static CPdfRichTextStyle* ReadRichTextStyle(CPdfRichTextElementExtension* a)
    {
        return *(CPdfRichTextStyle**)a;
    }
    internal unsafe static int BindImageXObject(CPdfImageLayout* a, CPdfObjectIdentifier* id)
    {
        return CPdfXObjectLayout_BindXObject((CPdfXObjectLayout*)a, id);
    }
    /// <summary>
    /// Binds using a default-initialized pixel format value.
    /// </summary>
    internal unsafe static int BindBitmapImage(CPdfImageLayout* a, TPdfBitmap* bmp)
    {
        return CPdfImageLayout_BindBitmap(a, default(TPdfPixelFormat), bmp);
    }
    /// <summary>
    /// Writes over the whole current range, from 0 up to the length reported by the native call, so
    /// the existing contents are replaced by the text.
    /// </summary>
    internal unsafe static int WriteTextBlock(CPdfVariableTextBlock* a, ScriptHandle* text, bool useSoftBreaks)
    {
        return CPdfVariableTextBlock_ReplaceText(a, 0uL, CPdfVariableTextBlock_GetLength(a), text, 0L, useSoftBreaks);
    }
    internal unsafe static CPdfImageLayout* ReadImageLayout(ImageLayoutHandle* a)
    {
        return *(CPdfImageLayout**)a;
    }
    internal unsafe static ImageLayoutHandle* ClearImageLayout(ImageLayoutHandle* a)
    {
        *(long*)a = 0L;
        return a;
    }
    internal unsafe static CPdfVariableTextBlock* ReadTextBlock(VariableTextBlockHandle* a)
    {
        return *(CPdfVariableTextBlock**)a;
    }
    internal unsafe static VariableTextBlockHandle* ClearTextBlock(VariableTextBlockHandle* a)
    {
        *(long*)a = 0L;
        return a;
    }
    internal unsafe static CPdfFormContentLayout* ReadFormContentLayout(FormContentLayoutHandle* a)
    {
        return *(CPdfFormContentLayout**)a;
    }
    internal unsafe static FormContentLayoutHandle* ClearFormContentLayout(FormContentLayoutHandle* a)
    {
        *(long*)a = 0L;
        return a;
    }
    internal unsafe static mc* ResolveContentLayout(mc* a)
    {
        return lhd(a);
    }
    internal unsafe static mc* ReadContentHandle(nj* a)
    {
        return *(mc**)a;
    }
    /// <summary>
    /// Element address is base plus position times 8. The position must be within the native array.
    /// </summary>
    internal unsafe static nj* OffsetIterationSlot(nn* a, ulong position)
    {
        return (nj*)((long)(position * 8) + *(long*)a);
    }
    internal unsafe static nj* OffsetIterationSlotAlt(nn* a, ulong position)
    {
        return (nj*)((long)(position * 8) + *(long*)a);
    }
    internal static unsafe void delete(void* A_0, void* A_1, bk.__clr_placement_new_t A_2)
    {
    }
    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, bk.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }
    internal unsafe static void ReleaseGraphicsHandle(jg* a)
    {
        uk_Release((uk*)a);
    }
    internal unsafe static void ReleaseBufferHandle(ui* a)
    {
        uk_Release((uk*)a);
    }
    internal static uint PackBigEndianUInt32Alt3(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint)b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }
    internal unsafe static CPdfCancellationSignalImpl* ReadCancellationSignal(CancellationSignalImplHandle* a)
    {
        return *(CPdfCancellationSignalImpl**)a;
    }
    internal unsafe static CancellationSignalImplHandle* WriteCancellationSignal(CancellationSignalImplHandle* a, CPdfCancellationSignalImpl* obj)
    {
        *(long*)a = (long)obj;
        return a;
    }
    [SecuritySafeCritical]


    internal unsafe static ValueType ReadValueTypeRef(PageUnit* a)
    {
        IntPtr intPtr;
        *(IntPtr*)(&intPtr) = *(IntPtr*)a;
        GCHandle gCHandle = (GCHandle)intPtr;
        return (ValueType)gCHandle.Target;
    }
    [SecurityCritical]
    [DebuggerStepThrough]


    internal unsafe static PageUnit* WriteValueTypeRef(PageUnit* a, ValueType t)
    {
        IntPtr intPtr;
        *(IntPtr*)(&intPtr) = *(IntPtr*)a;
        GCHandle gCHandle = (GCHandle)intPtr;
        gCHandle.Target = t;
        return a;
    }
    [SecurityCritical]
    [DebuggerStepThrough]


    internal unsafe static void FreeValueTypeRef(PageUnit* a)
    {
        IntPtr intPtr;
        *(IntPtr*)(&intPtr) = *(IntPtr*)a;
        GCHandle gCHandle = (GCHandle)intPtr;
        gCHandle.Free();
        *(long*)a = 0L;
    }
    [DebuggerStepThrough]
    [SecuritySafeCritical]


    internal unsafe static PageUnit* AllocValueTypeRef(PageUnit* a)
    {
        IntPtr intPtr = (nint)GCHandle.Alloc(null);
        *(long*)a = (long)intPtr.ToPointer();
        return a;
    }
    internal unsafe static void ReleaseNativeBuffer(uk* a)
    {
        uk_Release(a);
    }
    internal static unsafe void delete(void* A_0, void* A_1, ac.__clr_placement_new_t A_2)
    {
    }
    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, ac.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }
    internal static uint PackBigEndianUInt32Alt4(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint)b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }
    internal unsafe static CPdfLogicalStructureFragment.Range* ReadFragmentRange(FragmentRangeCollection.ConstIterator* a)
    {
        return *(CPdfLogicalStructureFragment.Range**)a;
    }
    internal unsafe static bool ConstIteratorsDiffer(FragmentRangeCollection.ConstIterator* a, FragmentRangeCollection.ConstIterator* it)
    {
        return *(long*)a != *(long*)it;
    }
    internal unsafe static FragmentRangeCollection.ConstIterator* AssignConstIteratorFromIterator(FragmentRangeCollection.ConstIterator* a, FragmentRangeCollection.Iterator* it)
    {
        *(long*)a = *(long*)it;
        return a;
    }
    /// <summary>
    /// Resets to the zero value, which is the value compared against when iteration ends.
    /// </summary>
    internal unsafe static FragmentRangeCollection.Iterator* ResetIterator(FragmentRangeCollection* a, FragmentRangeCollection.Iterator* b)
    {
        *(long*)b = 0L;
        return b;
    }
    internal unsafe static CPdfQuadrilateral* ReadQuadrilateral(QuadrilateralCollection.ConstIterator* a)
    {
        return *(CPdfQuadrilateral**)a;
    }
    internal unsafe static bool QuadrilateralConstIteratorsDiffer(QuadrilateralCollection.ConstIterator* a, QuadrilateralCollection.ConstIterator* it)
    {
        return *(long*)a != *(long*)it;
    }
    internal unsafe static QuadrilateralCollection.ConstIterator* AssignQuadrilateralConstIterator(QuadrilateralCollection.ConstIterator* a, QuadrilateralCollection.Iterator* it)
    {
        *(long*)a = *(long*)it;
        return a;
    }
    internal unsafe static QuadrilateralCollection.Iterator* ResetQuadrilateralIterator(QuadrilateralCollection* a, QuadrilateralCollection.Iterator* b)
    {
        *(long*)b = 0L;
        return b;
    }
    internal unsafe static FragmentRangeCollection.Iterator* SetIteratorNode(FragmentRangeCollection.Iterator* a, FragmentRangeCollection.Node* pn)
    {
        *(long*)a = (long)pn;
        return a;
    }
    internal unsafe static QuadrilateralCollection.Iterator* SetQuadrilateralIteratorNode(QuadrilateralCollection.Iterator* a, QuadrilateralCollection.Node* pn)
    {
        *(long*)a = (long)pn;
        return a;
    }
    internal static unsafe void delete(void* A_0, void* A_1, az.__clr_placement_new_t A_2)
    {
    }
    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, az.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }
    internal static uint PackBigEndianUInt32Alt5(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint)b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }
    /// <summary>
    /// Runs the teardown first, then releases the 48-byte block only when bit 0 of the flag is set.
    /// With the bit clear, the memory stays with the caller, which allows teardown of an object
    /// whose storage is owned elsewhere. The same pointer is returned either way.
    /// </summary>
    internal unsafe static void* ReleaseLock(CPdfLock* a, uint A_0)
    {
        CPdfLock_Destruct(a);
        if ((A_0 & 1u) != 0)
        {
            delete(a, 48uL);
        }
        return (void*)a;
    }
    internal static unsafe void delete(void* A_0, void* A_1, ag.__clr_placement_new_t A_2)
    {
    }
    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, ag.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }
    internal static uint PackBigEndianUInt32Alt6(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint)b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }
    /// <summary>
    /// Same flag rule as the other release helpers, with a 96-byte block. For example, a flag of 1
    /// tears down and frees, while a flag of 0 only tears down.
    /// </summary>
    internal unsafe static void* ReleaseDestination(CPdfDestination* a, uint A_0)
    {
        CPdfDestination_Destruct(a);
        if ((A_0 & 1u) != 0)
        {
            delete(a, 96uL);
        }
        return (void*)a;
    }
    internal static unsafe void delete(void* A_0, void* A_1, bl.__clr_placement_new_t A_2)
    {
    }
    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, bl.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }
    internal unsafe static void ReleaseAsyncTaskObserver(CPdfAsyncTaskObserver* a)
    {
        CPdfRefObjectBase_Destruct((CPdfRefObjectBase*)a);
    }
    /// <summary>
    /// Always reports ready; the data is never loaded lazily here.
    /// </summary>
    internal unsafe static bool IsIndirectDataReady(CPdfIndirectObjectWithData* a)
    {
        return true;
    }
    /// <summary>
    /// Always returns -999 without touching the data argument.
    /// </summary>
    internal unsafe static int ReturnUnsupportedImageData(CPdfIndirectObjectWithData* a, IPdfImageData* data)
    {
        return -999;
    }
    internal unsafe static bool IsIndirectObjectLoaded(CPdfIndirectObjectWithData* a)
    {
        return true;
    }
    internal unsafe static void ReleaseStreamObject(CPdfStream* a)
    {
        CPdfIndirectObjectWithData_Destruct((CPdfIndirectObjectWithData*)a);
    }
    internal static uint PackBigEndianUInt32Alt7(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint)b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }
    internal unsafe static void DispatchEvent(CPdfEvent* a, int A_0)
    {
    }
    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal unsafe static CPdfDocument.PageRange* IdentityPageRange(CPdfDocument.PageRange* a)
    {
        return a;
    }
    /// <summary>
    /// Passes 0 for the native argument between path and result.
    /// </summary>
    internal unsafe static int OpenDocumentAsync(CPdfDocumentEnvironment* environment, ScriptHandle* path, CPdfDocument** result, CPdfCancellationSignal* cancellationSignal, CPdfAsyncTaskObserver* observer, IPdfRefObject** taskHanle)
    {
        return CPdfDocumentEnvironment_OpenDocumentAsync(environment, path, 0uL, result, cancellationSignal, observer, taskHanle);
    }
    /// <summary>
    /// Passes 0 and true as the fixed native arguments between file and result.
    /// </summary>
    internal unsafe static int OpenFileDocument(CPdfDocumentEnvironment* environment, CPdfFile* file, CPdfDocument** result)
    {
        return CPdfDocumentEnvironment_OpenFileDocument(environment, file, 0uL, true, result);
    }
    /// <summary>
    /// Maps a few specific system file error values to engine error codes, and passes every other
    /// value through unchanged. For example, 13 and 30 both become -993, while 5 is returned as 5.
    /// The first parameter is not used.
    /// </summary>
    internal unsafe static int MapWin32FileError(CPdfFileWin* a, int defaultError)
    {
        return defaultError switch
        {
            12 => -1000,
            13 or 30 => -993,
            28 => -988,
            _ => defaultError,
        };
    }
    /// <summary>
    /// Allocates 88 bytes of native memory and constructs the listener in place around the managed
    /// progress sink. The flag is set only after construction returns, so if construction throws,
    /// the finally block releases the raw memory and nothing leaks. If the allocation returns null,
    /// no construction is attempted and the method returns null.
    /// </summary>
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
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(listener, 88uL);
            }
        }
        return result;
    }
    /// <summary>
    /// Always returns 0, whatever the task.
    /// </summary>
    internal unsafe static int GetProgressTaskResult(CPdfProgressListenerImpl* a, CPdfAsyncTask* task)
    {
        return 0;
    }
    internal unsafe static void OnProgressTaskFailed(CPdfProgressListenerImpl* a, CPdfAsyncTask* task, int error)
    {
    }
    internal unsafe static void ResetDocumentObserver(CPdfDocumentObserverImpl* a)
    {
    }
    internal unsafe static void ReleaseGraphicsOperatorExecutor(CPdfGraphicsOperatorExecutor* a)
    {
        CPdfOperatorExecutor_Destruct((CPdfOperatorExecutor*)a);
    }
    internal unsafe static CPdfOptionalContent* ReadOptionalContentPointer(OptionalContentHandle* a)
    {
        return *(CPdfOptionalContent**)a;
    }
    internal unsafe static CPdfOptionalContent* ReadOptionalContentPointerAlt(OptionalContentHandle* a)
    {
        return *(CPdfOptionalContent**)a;
    }
    internal unsafe static OptionalContentHandle* ClearOptionalContentPointer(OptionalContentHandle* a)
    {
        *(long*)a = 0L;
        return a;
    }
    internal unsafe static CPdfDocument.PageRange* ReadPageRangePointer(PageRangeArray* a)
    {
        return *(CPdfDocument.PageRange**)a;
    }
    /// <summary>
    /// Frees the stored block only when its address is nonzero, so an empty slot is a no-op. The
    /// slot is not zeroed afterward.
    /// </summary>
    internal unsafe static void FreeNativeBuffer(PageRangeArray* a)
    {
        ulong num = (ulong)*(long*)a;
        if (num != 0)
        {
            free(num);
        }
    }
    internal unsafe static CPdfProgressListenerImpl* ReadProgressListener(ProgressListenerHandle* a)
    {
        return *(CPdfProgressListenerImpl**)a;
    }
    internal unsafe static CPdfProgressListenerImpl* ReadProgressListenerAlt(ProgressListenerHandle* a)
    {
        return *(CPdfProgressListenerImpl**)a;
    }
    internal unsafe static ProgressListenerHandle* WriteProgressListener(ProgressListenerHandle* a, CPdfProgressListenerImpl* obj)
    {
        *(long*)a = (long)obj;
        return a;
    }
    internal unsafe static CPdfCancellationSignal* ReadCancellationSignalPointer(CancellationSignalHandle* a)
    {
        return *(CPdfCancellationSignal**)a;
    }
    internal unsafe static CancellationSignalHandle* WriteCancellationSignalPointer(CancellationSignalHandle* a, CPdfCancellationSignal* obj)
    {
        *(long*)a = (long)obj;
        return a;
    }
    [SecuritySafeCritical]


    internal unsafe static PDF.Document.Observer ReadDocumentObserverRef(VertexRef* a)
    {
        IntPtr intPtr;
        *(IntPtr*)(&intPtr) = *(IntPtr*)a;
        GCHandle gCHandle = (GCHandle)intPtr;
        return (PDF.Document.Observer)gCHandle.Target;
    }
    [SecurityCritical]
    [DebuggerStepThrough]


    internal unsafe static VertexRef* WriteDocumentObserverRef(VertexRef* a, PDF.Document.Observer t)
    {
        IntPtr intPtr;
        *(IntPtr*)(&intPtr) = *(IntPtr*)a;
        GCHandle gCHandle = (GCHandle)intPtr;
        gCHandle.Target = t;
        return a;
    }
    [SecurityCritical]
    [DebuggerStepThrough]


    internal unsafe static void FreeDocumentObserverRef(VertexRef* a)
    {
        IntPtr intPtr;
        *(IntPtr*)(&intPtr) = *(IntPtr*)a;
        GCHandle gCHandle = (GCHandle)intPtr;
        gCHandle.Free();
        *(long*)a = 0L;
    }
    [DebuggerStepThrough]
    [SecuritySafeCritical]


    internal unsafe static VertexRef* AllocDocumentObserverRef(VertexRef* a)
    {
        IntPtr intPtr = (nint)GCHandle.Alloc(null);
        *(long*)a = (long)intPtr.ToPointer();
        return a;
    }
    [SecuritySafeCritical]


    internal unsafe static IProgress<float> ReadProgressRef(ViewFrame* a)
    {
        IntPtr intPtr;
        *(IntPtr*)(&intPtr) = *(IntPtr*)a;
        GCHandle gCHandle = (GCHandle)intPtr;
        return (IProgress<float>)gCHandle.Target;
    }
    [SecurityCritical]
    [DebuggerStepThrough]


    internal unsafe static ViewFrame* WriteProgressRef(ViewFrame* a, IProgress<float> t)
    {
        IntPtr intPtr;
        *(IntPtr*)(&intPtr) = *(IntPtr*)a;
        GCHandle gCHandle = (GCHandle)intPtr;
        gCHandle.Target = t;
        return a;
    }
    [SecurityCritical]
    [DebuggerStepThrough]


    internal unsafe static void FreeProgressRef(ViewFrame* a)
    {
        IntPtr intPtr;
        *(IntPtr*)(&intPtr) = *(IntPtr*)a;
        GCHandle gCHandle = (GCHandle)intPtr;
        gCHandle.Free();
        *(long*)a = 0L;
    }
    [DebuggerStepThrough]
    [SecuritySafeCritical]


    internal unsafe static ViewFrame* AllocProgressRef(ViewFrame* a)
    {
        IntPtr intPtr = (nint)GCHandle.Alloc(null);
        *(long*)a = (long)intPtr.ToPointer();
        return a;
    }
    [SecuritySafeCritical]


    internal unsafe static Stream ReadStreamRef(KeyRecord* a)
    {
        IntPtr intPtr;
        *(IntPtr*)(&intPtr) = *(IntPtr*)a;
        GCHandle gCHandle = (GCHandle)intPtr;
        return (Stream)gCHandle.Target;
    }
    [SecurityCritical]
    [DebuggerStepThrough]


    internal unsafe static KeyRecord* WriteStreamRef(KeyRecord* a, Stream t)
    {
        IntPtr intPtr;
        *(IntPtr*)(&intPtr) = *(IntPtr*)a;
        GCHandle gCHandle = (GCHandle)intPtr;
        gCHandle.Target = t;
        return a;
    }
    [SecurityCritical]
    [DebuggerStepThrough]


    internal unsafe static void FreeStreamRef(KeyRecord* a)
    {
        IntPtr intPtr;
        *(IntPtr*)(&intPtr) = *(IntPtr*)a;
        GCHandle gCHandle = (GCHandle)intPtr;
        gCHandle.Free();
        *(long*)a = 0L;
    }
    [DebuggerStepThrough]
    [SecuritySafeCritical]


    internal unsafe static KeyRecord* AllocStreamRef(KeyRecord* a)
    {
        IntPtr intPtr = (nint)GCHandle.Alloc(null);
        *(long*)a = (long)intPtr.ToPointer();
        return a;
    }
    internal unsafe static CPdfDocument* ReadDocumentPointer(PdfDocumentHandle* a)
    {
        return *(CPdfDocument**)a;
    }
    internal unsafe static CPdfDocument* ReadDocumentPointerAlt(PdfDocumentHandle* a)
    {
        return *(CPdfDocument**)a;
    }
    internal unsafe static PdfDocumentHandle* ClearDocumentPointer(PdfDocumentHandle* a)
    {
        *(long*)a = 0L;
        return a;
    }
    internal unsafe static CPdfDictionary* ReadDictionaryPointer(DictionaryHandle* a)
    {
        return *(CPdfDictionary**)a;
    }
    internal unsafe static CPdfDictionary* ReadDictionaryPointerAlt(DictionaryHandle* a)
    {
        return *(CPdfDictionary**)a;
    }
    internal unsafe static DictionaryHandle* ClearDictionaryPointer(DictionaryHandle* a)
    {
        *(long*)a = 0L;
        return a;
    }
    internal unsafe static CPdfOptionalContentConfiguration* ReadOptionalContentConfiguration(OptionalContentConfigurationHandle* a)
    {
        return *(CPdfOptionalContentConfiguration**)a;
    }
    internal unsafe static CPdfFile* ReadFilePointer(FileHandle* a)
    {
        return *(CPdfFile**)a;
    }
    internal unsafe static CPdfFile* ReadFilePointerAlt(FileHandle* a)
    {
        return *(CPdfFile**)a;
    }
    internal unsafe static FileHandle* ClearFilePointer(FileHandle* a)
    {
        *(long*)a = 0L;
        return a;
    }
    internal unsafe static CPdfConsoleExecEvent* ReadConsoleExecEvent(ConsoleExecEventHandle* a)
    {
        return *(CPdfConsoleExecEvent**)a;
    }
    internal unsafe static CPdfConsoleExecEvent* ReadConsoleExecEventAlt(ConsoleExecEventHandle* a)
    {
        return *(CPdfConsoleExecEvent**)a;
    }
    internal unsafe static ConsoleExecEventHandle* WriteConsoleExecEvent(ConsoleExecEventHandle* a, CPdfConsoleExecEvent* obj)
    {
        *(long*)a = (long)obj;
        return a;
    }
    /// <summary>
    /// Element address is base plus position times 8. For example, position 0 is the base itself.
    /// </summary>
    internal unsafe static CPdfObjectIdentifier* OffsetObjectIdentifierSlot(ObjectIdentifierArray* a, ulong position)
    {
        return (CPdfObjectIdentifier*)((long)(position * 8) + *(long*)a);
    }
    internal unsafe static SignatureHandle* OffsetFunctionSlot(SignatureArray* a, ulong position)
    {
        return (SignatureHandle*)((long)(position * 8) + *(long*)a);
    }
    /// <summary>
    /// Tears down the 8-byte slot, then frees it only when bit 0 of the flag is set.
    /// </summary>
    internal unsafe static void* ReleaseFunction(SignatureHandle* a, uint A_0)
    {
        SignatureHandle_Release(a);
        if ((A_0 & 1u) != 0)
        {
            delete(a, 8uL);
        }
        return (void*)a;
    }
    /// <summary>
    /// Handles compare equal when their stored 8-byte values match. A zeroed handle equals only
    /// another zeroed handle.
    /// </summary>
    internal unsafe static bool TreeHandlesEqual(HandleWrapper.ObjectIdentifierIterator* a, HandleWrapper.ObjectIdentifierIterator* it)
    {
        return *(long*)a == *(long*)it;
    }
    internal unsafe static CPdfObjectIdentifier* OffsetObjectIdentifierSlotAlt(ObjectIdentifierArray* a, ulong position)
    {
        return (CPdfObjectIdentifier*)((long)(position * 8) + *(long*)a);
    }
    internal unsafe static SignatureHandle* OffsetFunctionSlotAlt(SignatureArray* a, ulong position)
    {
        return (SignatureHandle*)((long)(position * 8) + *(long*)a);
    }
    /// <summary>
    /// Same flag rule: teardown always runs, and the 8-byte block is freed only when bit 0 is set.
    /// </summary>
    internal unsafe static void* ReleaseFilterHandle(FilterHandle* a, uint A_0)
    {
        FilterHandle_Release(a);
        if ((A_0 & 1u) != 0)
        {
            delete(a, 8uL);
        }
        return (void*)a;
    }
    internal unsafe static CPdfFilter* ReadFilterPointer(FilterHandle* a)
    {
        return *(CPdfFilter**)a;
    }
    internal static unsafe void delete(void* A_0, void* A_1, aa.__clr_placement_new_t A_2)
    {
    }
    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, aa.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }
    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, ay.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }
    /// <summary>
    /// The same matrix is passed as both operands of the native check.
    /// </summary>
    internal unsafe static bool IsMatrixValid(CPdfMatrix* a)
    {
        return CPdfMatrix_IsEqual(a, a);
    }
    internal static uint PackBigEndianUInt32Alt8(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint)b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }
    /// <summary>
    /// Always passes false as the first native flag. Only the graphics target, incremental handle
    /// and color vary per call.
    /// </summary>
    internal unsafe static int RenderInkAnnotation(CPdfInkAnnotation* a, CPdfGraphics* graphics, msdraw.IncrementalIterationHandle* pIncrementalHandle, uint* pColor)
    {
        return CPdfInkAnnotation_Render(a, false, graphics, pIncrementalHandle, pColor);
    }
    internal unsafe static CPdfPageRichText* ReadPageRichText(PageRichTextHandle* a)
    {
        return *(CPdfPageRichText**)a;
    }
    internal unsafe static CPdfPageRichText* ReadPageRichTextAlt(PageRichTextHandle* a)
    {
        return *(CPdfPageRichText**)a;
    }
    internal unsafe static PageRichTextHandle* ClearPageRichText(PageRichTextHandle* a)
    {
        *(long*)a = 0L;
        return a;
    }
    [SecuritySafeCritical]


    internal unsafe static WeakReference<PDF.Page> ReadPageWeakRef(VolumeKey* a)
    {
        IntPtr intPtr;
        *(IntPtr*)(&intPtr) = *(IntPtr*)a;
        GCHandle gCHandle = (GCHandle)intPtr;
        return (WeakReference<PDF.Page>)gCHandle.Target;
    }
    [SecurityCritical]
    [DebuggerStepThrough]


    internal unsafe static VolumeKey* WritePageWeakRef(VolumeKey* a, WeakReference<PDF.Page> t)
    {
        IntPtr intPtr;
        *(IntPtr*)(&intPtr) = *(IntPtr*)a;
        GCHandle gCHandle = (GCHandle)intPtr;
        gCHandle.Target = t;
        return a;
    }
    [SecurityCritical]
    [DebuggerStepThrough]


    internal unsafe static void FreePageRef(VolumeKey* a)
    {
        IntPtr intPtr;
        *(IntPtr*)(&intPtr) = *(IntPtr*)a;
        GCHandle gCHandle = (GCHandle)intPtr;
        gCHandle.Free();
        *(long*)a = 0L;
    }
    [DebuggerStepThrough]
    [SecuritySafeCritical]


    internal unsafe static VolumeKey* AllocPageRef(VolumeKey* a)
    {
        IntPtr intPtr = (nint)GCHandle.Alloc(null);
        *(long*)a = (long)intPtr.ToPointer();
        return a;
    }
    internal unsafe static CPdfBitmapImpl* ReadBitmapImpl(BitmapImplHandle* a)
    {
        return *(CPdfBitmapImpl**)a;
    }
    internal unsafe static CPdfBitmapImpl* ReadBitmapImplAlt(BitmapImplHandle* a)
    {
        return *(CPdfBitmapImpl**)a;
    }
    internal unsafe static BitmapImplHandle* SetBitmapImpl(BitmapImplHandle* a, CPdfBitmapImpl* obj)
    {
        *(long*)a = (long)obj;
        return a;
    }
    internal unsafe static BitmapImplHandle* ClearBitmapImpl(BitmapImplHandle* a)
    {
        *(long*)a = 0L;
        return a;
    }
    [SecuritySafeCritical]


    internal unsafe static PDF.Bitmap ReadBitmapRef(StreamRecord* a)
    {
        IntPtr intPtr;
        *(IntPtr*)(&intPtr) = *(IntPtr*)a;
        GCHandle gCHandle = (GCHandle)intPtr;
        return (PDF.Bitmap)gCHandle.Target;
    }
    [SecurityCritical]
    [DebuggerStepThrough]


    internal unsafe static StreamRecord* WriteBitmapRef(StreamRecord* a, PDF.Bitmap t)
    {
        IntPtr intPtr;
        *(IntPtr*)(&intPtr) = *(IntPtr*)a;
        GCHandle gCHandle = (GCHandle)intPtr;
        gCHandle.Target = t;
        return a;
    }
    [SecurityCritical]
    [DebuggerStepThrough]


    internal unsafe static void FreeBitmapRef(StreamRecord* a)
    {
        IntPtr intPtr;
        *(IntPtr*)(&intPtr) = *(IntPtr*)a;
        GCHandle gCHandle = (GCHandle)intPtr;
        gCHandle.Free();
        *(long*)a = 0L;
    }
    [DebuggerStepThrough]
    [SecuritySafeCritical]


    internal unsafe static StreamRecord* AllocBitmapRef(StreamRecord* a)
    {
        IntPtr intPtr = (nint)GCHandle.Alloc(null);
        *(long*)a = (long)intPtr.ToPointer();
        return a;
    }
    /// <summary>
    /// Element address is base plus position times 8, with no bounds check.
    /// </summary>
    internal unsafe static AnnotationHandle* OffsetPageSlot(AnnotationArray* a, ulong position)
    {
        return (AnnotationHandle*)((long)(position * 8) + *(long*)a);
    }
    internal unsafe static CPdfPage* ReadPagePointer(PageHandle* a)
    {
        return *(CPdfPage**)a;
    }
    internal unsafe static CPdfPage* ReadPagePointerAlt(PageHandle* a)
    {
        return *(CPdfPage**)a;
    }
    internal unsafe static PageHandle* ClearPagePointer(PageHandle* a)
    {
        *(long*)a = 0L;
        return a;
    }
    internal unsafe static CPdfPageLayout* ReadPageLayout(PageLayoutHandle* a)
    {
        return *(CPdfPageLayout**)a;
    }
    internal unsafe static PageLayoutHandle* ClearPageLayout(PageLayoutHandle* a)
    {
        *(long*)a = 0L;
        return a;
    }
    /// <summary>
    /// Unlike the slot helpers, this advances by whole bytes with no scaling. Position 3 is exactly
    /// 3 bytes past the stored base.
    /// </summary>
    internal unsafe static sbyte* OffsetByteCursor(NativeStringHandle* a, ulong position)
    {
        return (sbyte*)(*(long*)a + (long)position);
    }
    /// <summary>
    /// Same flag rule with an 8-byte block: teardown always runs, and freeing depends on bit 0.
    /// </summary>
    internal unsafe static void* DisposeAnnotationHandle(AnnotationHandle* a, uint A_0)
    {
        AnnotationHandle_Release(a);
        if ((A_0 & 1u) != 0)
        {
            delete(a, 8uL);
        }
        return (void*)a;
    }
    internal unsafe static AnnotationHandle* OffsetPageSlotAlt(AnnotationArray* a, ulong position)
    {
        return (AnnotationHandle*)((long)(position * 8) + *(long*)a);
    }
    internal unsafe static sbyte* OffsetByteCursorAlt(NativeStringHandle* a, ulong position)
    {
        return (sbyte*)(*(long*)a + (long)position);
    }
    internal static unsafe void delete(void* A_0, void* A_1, bp.__clr_placement_new_t A_2)
    {
    }
    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, bp.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }
    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, ao.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }
    internal unsafe static void AttachParser(CPdfPSInterpreter* a, CPdfParser* parser)
    {
    }
    internal unsafe static void ReleaseDkObject(dk* a)
    {
        fi_Release((fi*)a);
    }
    internal unsafe static void ReleaseDlObject(dl* a)
    {
        fi_Release((fi*)a);
    }
    internal unsafe static void ReleaseFontFace(CPdfFTFace* a)
    {
        CPdfRefObjectBase_Destruct((CPdfRefObjectBase*)a);
    }
    internal static uint PackBigEndianUInt32Alt9(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint)b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }
    /// <summary>
    /// Always returns -997. Neither password argument is read.
    /// </summary>
    internal unsafe static int UnsupportedEnvironmentError(IPdfEnvironment* a, sbyte* password, sbyte* prepPassword)
    {
        return -997;
    }
    /// <summary>
    /// Always reports false for every environment.
    /// </summary>
    internal unsafe static bool IsEnvironmentSupported(CPdfDocumentEnvironment* a)
    {
        return false;
    }
}
