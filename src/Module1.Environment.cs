/*
 * Static helpers that sit between native PDF, XPS and OCR structures and managed code. Most
 * methods read, write or null the first pointer-sized field of a slot, or turn a slot and an index
 * into an element address with a fixed byte stride. Destroy helpers run a teardown call and then
 * free the block only when bit 0 of their flags argument is set. Managed objects reach native
 * memory through GCHandle slots: allocate the handle, set or read its target, then free it. The
 * remaining methods are resource path builders, byte packers and stubs that return a fixed status.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

internal partial class Module1 {
    /// <summary>
    /// Always returns true. The environment pointer is never read, so a null pointer gives the same
    /// result.
    /// </summary>
    internal static unsafe bool IsDocumentEnvironmentReady(CPdfDocumentEnvironment* environment) {
        return true;
    }

    /// <summary>
    /// The body is empty. None of the three pointers is read or written, so calling this changes
    /// nothing.
    /// </summary>
    internal static unsafe void ConfigureFontLookup(CPdfEnvironment* environment, CPdfSystemFontLocator* fontLocator, CPdfFontDescriptor* fontDescriptor) {
    }

    /// <summary>
    /// Copies only the first pointer-sized field from source to target, and any later fields are
    /// left as they were. Returning target lets the caller chain the call.
    /// </summary>
    internal static unsafe std._Iterator_base12* CopyIteratorState(std._Iterator_base12* target, std._Iterator_base12* source) {
        *(void**)target = *(void**)source;
        return target;
    }

    /// <summary>
    /// The object is handed to TreeBase_Release as a TreeBase, so its layout has to start with one.
    /// This is the same release path that ReleaseWuState and ReleaseTree use.
    /// </summary>
    internal static unsafe void ReleaseEwState(ew* tree) {
        TreeBase_Release((TreeBase*)tree);
    }

    /// <summary>
    /// Has the same body as ReleaseEwState, so both reinterpret the pointer and call
    /// TreeBase_Release.
    /// </summary>
    internal static unsafe void ReleaseWuState(wu* tree) {
        TreeBase_Release((TreeBase*)tree);
    }

    /// <summary>
    /// The icons object is torn down as a PdfDocumentHandle by PdfDocumentHandle_Release.
    /// FinalizeSystemIcons runs the same teardown without the free step.
    /// </summary>
    internal static unsafe void* DestroySystemIcons(CPdfSystemIcons* icons, uint flags) {
        // Runs the teardown first. Memory is released only when bit 0 of flags is set, so a call
        // with the bit clear only destroys the object in place and leaves its storage to the
        // caller.
        PdfDocumentHandle_Release((PdfDocumentHandle*)icons);
        // Only bit 0 is tested. Flags 1 and 3 both free the 8-byte block, while flags 0 and 2 only
        // run the teardown.
        if ((flags & 1U) != 0)
            delete(icons, 8);
        // The same pointer comes back in both cases. When bit 0 was set, it no longer points at
        // live storage and must not be dereferenced.
        return icons;
    }

    /// <summary>
    /// Same as DestroySystemIcons with flags 0: the object is released in place and its storage is
    /// not freed.
    /// </summary>
    internal static unsafe void FinalizeSystemIcons(CPdfSystemIcons* icons) {
        PdfDocumentHandle_Release((PdfDocumentHandle*)icons);
    }

    /// <summary>
    /// Separators are fixed backslashes, not Path.DirectorySeparatorChar, so the result always has
    /// Windows-style separators.
    /// </summary>
    internal static string GetResourcesPath() {
        // The folder is taken from the location of this assembly, not the working directory, so
        // the resources must be deployed next to the DLL.
        string path = Assembly.GetExecutingAssembly().Location;
        // Example: an assembly at folder\lib.dll becomes folder here, and the method then returns
        // folder\Resources\.
        path = Path.GetDirectoryName(path);
        // Returns a path with a trailing backslash so callers can append a file or folder name
        // directly.
        return path + "\\Resources\\";
    }

    /// <summary>
    /// Builds on GetResourcesPath and keeps its trailing-backslash form, so the result ends in
    /// Resources\CMap\.
    /// </summary>
    internal static string GetCMapFolderPath() {
        return GetResourcesPath() + "CMap\\";
    }

    /// <summary>
    /// The environment argument is not used. The prefix matches GetCMapFolderPath but is built
    /// inline, so changing one of the two does not change the other.
    /// </summary>
    internal static unsafe string GetCMapFilePath(CPdfEnvironment* environment, sbyte* name) {
        // The name is read as a null-terminated 8-bit string. It is appended as given, with no
        // check, so it must be a bare file name inside the CMap folder.
        return GetResourcesPath() + "CMap\\" + new string(name);
    }

    /// <summary>
    /// The environment is ignored. Path, mode and the output pointer go straight to CPdfFile_Open,
    /// and its status code is returned unchanged.
    /// </summary>
    internal static unsafe int OpenFileForEnvironment(CPdfEnvironment* environment, ScriptHandle* path, int mode, CPdfFile** result) {
        return CPdfFile_Open(path, mode, result);
    }

    /// <summary>
    /// Blocks the calling thread, and the environment is not used. Per Thread.Sleep, 0 gives up the
    /// rest of the time slice, -1 waits forever, and any other negative value throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    internal static unsafe void SleepMilliseconds(CPdfEnvironment* environment, int ms) {
        Thread.Sleep(ms);
    }

    /// <summary>
    /// Nulls the first pointer field without releasing what it referred to, so any object it held
    /// has to be released before this call.
    /// </summary>
    internal static unsafe CPdfSystemIcons* ResetSystemIcons(CPdfSystemIcons* icons) {
        *(void**)icons = null;
        return icons;
    }

    /// <summary>
    /// The environment is ignored. The new CPdfLock is returned through *result as an IPdfSyncLock
    /// pointer, and 0 reports success.
    /// </summary>
    internal static unsafe int CreateSyncLock(CPdfEnvironment* environment, IPdfSyncLock** result) {
        CPdfLock* syncLock = CPdfLock_Create();
        // -1000 reports an allocation failure. The output is written only on success, so *result
        // is left untouched when the call fails.
        if (syncLock == null)
            return -1000;
        *result = (IPdfSyncLock*)syncLock;
        return 0;
    }

    /// <summary>
    /// Dereferences the slot, so the slot itself must not be null. ReadDocumentEnvironmentImpl and
    /// ReadDocumentEnvironmentImplAlt return the same value.
    /// </summary>
    internal static unsafe CPdfDocumentEnvironmentImpl* GetDocumentEnvironmentImpl(DocumentEnvironmentImplHandle* slot) {
        return *(CPdfDocumentEnvironmentImpl**)slot;
    }

    /// <summary>
    /// Same body as GetDocumentEnvironmentImpl.
    /// </summary>
    internal static unsafe CPdfDocumentEnvironmentImpl* ReadDocumentEnvironmentImpl(DocumentEnvironmentImplHandle* slot) {
        return *(CPdfDocumentEnvironmentImpl**)slot;
    }

    /// <summary>
    /// Overwrites the stored pointer without releasing the previous one. Returning the slot allows
    /// chained calls.
    /// </summary>
    internal static unsafe DocumentEnvironmentImplHandle* SetDocumentEnvironmentImpl(DocumentEnvironmentImplHandle* slot, CPdfDocumentEnvironmentImpl* obj) {
        *(CPdfDocumentEnvironmentImpl**)slot = obj;
        return slot;
    }

    /// <summary>
    /// Reads the stored task pointer, and ReadTaskHandle returns the same value. Null is returned
    /// as is if the slot was never set.
    /// </summary>
    internal static unsafe CPdfTaskHandle* GetTaskHandle(TaskHandlePointer* slot) {
        return *(CPdfTaskHandle**)slot;
    }

    /// <summary>
    /// Same body as GetTaskHandle.
    /// </summary>
    internal static unsafe CPdfTaskHandle* ReadTaskHandle(TaskHandlePointer* slot) {
        return *(CPdfTaskHandle**)slot;
    }

    /// <summary>
    /// Replaces the stored task pointer. Whatever it held before is neither released nor returned.
    /// </summary>
    internal static unsafe TaskHandlePointer* SetTaskHandle(TaskHandlePointer* slot, CPdfTaskHandle* obj) {
        *(CPdfTaskHandle**)slot = obj;
        return slot;
    }

    /// <summary>
    /// Returns the stored recognizer pointer. ReadTextRecognizer has the same body.
    /// </summary>
    internal static unsafe CPdfTextRecognizerImpl* GetTextRecognizer(TextRecognizerHandle* slot) {
        return *(CPdfTextRecognizerImpl**)slot;
    }

    /// <summary>
    /// Same body as GetTextRecognizer.
    /// </summary>
    internal static unsafe CPdfTextRecognizerImpl* ReadTextRecognizer(TextRecognizerHandle* slot) {
        return *(CPdfTextRecognizerImpl**)slot;
    }

    /// <summary>
    /// Only the slot is nulled, and the recognizer it pointed to is not released here.
    /// </summary>
    internal static unsafe TextRecognizerHandle* ClearTextRecognizer(TextRecognizerHandle* slot) {
        *(void**)slot = null;
        return slot;
    }

    /// <summary>
    /// The slot holds the IntPtr form of a GCHandle as a raw pointer. The expected order is
    /// AllocUriHandle, SetUriTarget, GetUriTarget or ReadUriTarget, and finally FreeUriHandle.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe Uri GetUriTarget(WindowSlot* slot) {
        // Throws if the slot is null or freed. The cast fails if the target is not a Uri, and a
        // handle that was allocated but never set yields null.
        return (Uri)GCHandle.FromIntPtr(new IntPtr(*(void**)slot)).Target;
    }

    /// <summary>
    /// Same body as GetUriTarget, with the same failure cases.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe Uri ReadUriTarget(WindowSlot* slot) {
        return (Uri)GCHandle.FromIntPtr(new IntPtr(*(void**)slot)).Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe WindowSlot* SetUriTarget(WindowSlot* slot, Uri uri) {
        // The slot must already hold a handle from AllocUriHandle, because FromIntPtr on a null or
        // freed slot fails. Only the handle's target changes, so native code holding the slot sees
        // the new Uri without a reallocation.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)slot));
        // GCHandle is a struct copy of the handle value, but setting Target writes into the
        // runtime's handle entry. That is why the slot does not need to be written back.
        handle.Target = uri;
        return slot;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeUriHandle(WindowSlot* slot) {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)slot));
        // Free must come before the slot is nulled, and the slot is nulled so that a second free
        // or a later read fails on a null pointer instead of reusing a released handle.
        handle.Free();
        *(void**)slot = null;
    }

    /// <summary>
    /// GCHandle.Alloc with no type makes a Normal handle, which keeps its target alive. It starts
    /// with a null target. Any handle already in the slot is overwritten without being freed, so
    /// call this once per slot before FreeUriHandle.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe WindowSlot* AllocUriHandle(WindowSlot* slot) {
        *(void**)slot = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToPointer();
        return slot;
    }

    /// <summary>
    /// Returns the stored XFA event handler pointer. ReadEventHandler and GetXfaEventHandler read
    /// the same kind of slot in the same way.
    /// </summary>
    internal static unsafe CXfaEventHandler* GetEventHandler(XfaEventHandlerHandle* slot) {
        return *(CXfaEventHandler**)slot;
    }

    /// <summary>
    /// Same body as GetEventHandler.
    /// </summary>
    internal static unsafe CXfaEventHandler* ReadEventHandler(XfaEventHandlerHandle* slot) {
        return *(CXfaEventHandler**)slot;
    }

    /// <summary>
    /// Nulls the slot without releasing the handler it held.
    /// </summary>
    internal static unsafe XfaEventHandlerHandle* ClearEventHandler(XfaEventHandlerHandle* slot) {
        *(void**)slot = null;
        return slot;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe QuotaTicket* SetTaskGcHandle(QuotaTicket* slot, Task task) {
        // Same handle protocol as the Uri slot. AllocTaskGcHandle must run first, and the slot
        // keeps the Task reachable until FreeTaskGcHandle.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)slot));
        // As with the Uri slot, setting Target on the copied handle updates the shared handle
        // entry, so the slot keeps its value.
        handle.Target = task;
        return slot;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeTaskGcHandle(QuotaTicket* slot) {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)slot));
        // The slot is cleared after Free so that a released handle cannot be converted back and
        // used.
        handle.Free();
        *(void**)slot = null;
    }

    /// <summary>
    /// Stores a Normal handle with a null target. SetTaskGcHandle fills it later, and reading it
    /// before then yields null.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe QuotaTicket* AllocTaskGcHandle(QuotaTicket* slot) {
        *(void**)slot = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToPointer();
        return slot;
    }

    /// <summary>
    /// The cast throws InvalidCastException if the handle's target is not a PDF.Environment. A null
    /// target yields null. FromIntPtr fails on a null or freed slot.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe PDF.Environment GetEnvironmentTarget2(QueryToken* slot) {
        return (PDF.Environment)GCHandle.FromIntPtr(new IntPtr(*(void**)slot)).Target;
    }

    /// <summary>
    /// Same allocation as AllocUriHandle. The slot must later be released through GCHandle.Free, or
    /// the handle is kept forever.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe QueryToken* AllocEnvironmentHandle(QueryToken* slot) {
        *(void**)slot = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToPointer();
        return slot;
    }

    /// <summary>
    /// Returns the stored file pointer without a null check on the slot's contents.
    /// </summary>
    internal static unsafe CPdfFile* GetFile(FileHandle* slot) {
        return *(CPdfFile**)slot;
    }

    /// <summary>
    /// Same release call as ReleaseEwState and ReleaseWuState, but with no cast.
    /// </summary>
    internal static unsafe void ReleaseTree(TreeBase* tree) {
        TreeBase_Release(tree);
    }

    /// <summary>
    /// Passes the pointer to fi_Release unchanged.
    /// </summary>
    internal static unsafe void ReleaseFi(fi* instance) {
        fi_Release(instance);
    }

    internal static unsafe void FreeFj(fj* holder) {
        // A null buffer is skipped, so calling this on an empty or already-cleared holder does
        // nothing. The holder is not nulled, so calling it twice on an allocated buffer frees it
        // twice.
        void* buffer = *(void**)holder;
        if (buffer != null)
            free(buffer);
    }

    /// <summary>
    /// Same shape as FreeFj: a null buffer is skipped and the holder keeps its old pointer after
    /// the free.
    /// </summary>
    internal static unsafe void FreeFk(fk* holder) {
        void* buffer = *(void**)holder;
        if (buffer != null)
            free(buffer);
    }

    /// <summary>
    /// The iterator's first field is the current node pointer, and this reads it out as a gc
    /// pointer.
    /// </summary>
    internal static unsafe gc* GetTreeNode(TreeBase.TreeBaseIterator* iterator) {
        return *(gc**)iterator;
    }

    internal static unsafe bool IsSameTreeIterator(TreeBase.TreeBaseIterator* iterator, TreeBase.TreeBaseIterator* it) {
        // Returns true when the two iterators point at different nodes, despite the method name,
        // so callers can use it as a loop "not at end" test.
        return *(void**)iterator != *(void**)it;
    }

    /// <summary>
    /// The tree argument is not read. The iterator ends up holding a null node, which
    /// IsSameTreeIterator treats as different from any iterator with a non-null node.
    /// </summary>
    internal static unsafe TreeBase.TreeBaseIterator* ResetTreeIterator(TreeBase* tree, TreeBase.TreeBaseIterator* iterator) {
        *(void**)iterator = null;
        return iterator;
    }

    /// <summary>
    /// The tree argument is not read. Only the node pointer is stored, so the iterator does not
    /// record which tree it belongs to.
    /// </summary>
    internal static unsafe TreeBase.TreeBaseIterator* SetTreeIteratorNode(TreeBase.TreeBaseIterator* iterator, TreeBase* tree, TreeBase.TNode* node) {
        *(TreeBase.TNode**)iterator = node;
        return iterator;
    }

    /// <summary>
    /// Example: 1 and 4294967295 give -1, while 1 - 4294967295 as uint wraps to 2 and would read as
    /// positive. Equal values give 0.
    /// </summary>
    internal static unsafe int CompareUInt(uint* first, uint* second) {
        uint left = *first;
        uint right = *second;
        // Three-way comparison that returns -1, 0 or 1. Comparing directly avoids the overflow
        // that subtracting two uints would cause.
        if (left < right)
            return -1;
        return left > right ? 1 : 0;
    }

    /// <summary>
    /// Returns target without reading source, so nothing is copied. CopyIteratorState, by contrast,
    /// copies the first field.
    /// </summary>
    internal static unsafe std.yn* AssignIteratorYn(std.yn* target, std.yn* source) {
        return target;
    }

    /// <summary>
    /// Same as AssignIteratorYn: source is ignored and target comes back unchanged.
    /// </summary>
    internal static unsafe std.yo* AssignIteratorYo(std.yo* target, std.yo* source) {
        return target;
    }

    /// <summary>
    /// Placement delete overload selected by the tag type. Nothing was allocated, so there is
    /// nothing to release.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* where, bh.__clr_placement_new_t tag) {
    }

    /// <summary>
    /// The size argument is ignored, and the caller's storage at where must already be large
    /// enough.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* where, bh.__clr_placement_new_t tag) {
        // Placement form: it returns the given address without allocating anything, and the
        // matching delete does nothing.
        return where;
    }

    /// <summary>
    /// The shift operator binds tighter than |, so the last step is ((…) &lt;&lt; 8) | b3, with
    /// each byte filling the lowest 8 bits in turn.
    /// </summary>
    internal static uint PackBigEndianA(byte b0, byte b1, byte b2, byte b3) {
        // Packs the four bytes most significant first. Example: 0x12, 0x34, 0x56, 0x78 gives
        // 0x12345678. Each byte is widened to uint before shifting, so no bits are lost.
        return (((((uint)b0 << 8) | b1) << 8) | b2) << 8 | b3;
    }

    /// <summary>
    /// Both strings are passed through as native 8-bit pointers without any conversion.
    /// </summary>
    internal static unsafe int InitTesseract(tesseract.TessBaseAPI* api, sbyte* datapath, sbyte* language) {
        // Uses the default engine mode and passes no config files or variables. The return value
        // from TessBaseAPI_Init is passed back to the caller unchanged.
        return TessBaseAPI_Init(api, datapath, language, tesseract.OcrEngineMode.OEM_DEFAULT, null, 0, null, null, false);
    }

    /// <summary>
    /// The recognizer, page width, page height and format are not read. Only the two outputs
    /// change, in place: 1000 by 800 becomes 2000 by 1600.
    /// </summary>
    internal static unsafe void DoubleBitmapSize(CPdfTextRecognizerImpl* recognizer, double pageWidth, double pageHeight, ulong* bitmapWidth, ulong* bitmapHeight, TPdfPixelFormat* format) {
        *bitmapWidth = *bitmapWidth * 2;
        *bitmapHeight = *bitmapHeight * 2;
    }

    /// <summary>
    /// The iterator is destroyed as an LTRResultIterator by LTRResultIterator_Destruct. Its memory
    /// is not freed here.
    /// </summary>
    internal static unsafe void ReleaseResultIterator(tesseract.ResultIterator* iterator) {
        LTRResultIterator_Destruct((tesseract.LTRResultIterator*)iterator);
    }

    /// <summary>
    /// GetRectAtAlt computes the same address.
    /// </summary>
    internal static unsafe CPdfRect* GetRectAt(RectPointer* rects, ulong position) {
        // Each element is 32 bytes, so position 3 is 96 bytes past the buffer start. No bounds
        // check is done, so the caller must keep position within the allocated count.
        return (CPdfRect*)(*(byte**)rects + position * 32);
    }

    /// <summary>
    /// A null buffer is skipped. The slot keeps its pointer after the free, so it must be
    /// overwritten before the slot is used again.
    /// </summary>
    internal static unsafe void FreeRectBuffer(RectPointer* rects) {
        void* buffer = *(void**)rects;
        if (buffer != null)
            free(buffer);
    }

    /// <summary>
    /// Stores the recognizer pointer without releasing the old one, which is the counterpart of
    /// ClearTextRecognizer.
    /// </summary>
    internal static unsafe TextRecognizerHandle* SetTextRecognizer(TextRecognizerHandle* slot, CPdfTextRecognizerImpl* obj) {
        *(CPdfTextRecognizerImpl**)slot = obj;
        return slot;
    }

    /// <summary>
    /// Same 32-byte stride as GetRectAt, also with no bounds check.
    /// </summary>
    internal static unsafe CPdfRect* GetRectAtAlt(RectPointer* rects, ulong position) {
        return (CPdfRect*)(*(byte**)rects + position * 32);
    }

    /// <summary>
    /// No-op placement delete for this tag type, paired with the PlacementNew below.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* where, bb.__clr_placement_new_t tag) {
    }

    /// <summary>
    /// Returns where unchanged and ignores size.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* where, bb.__clr_placement_new_t tag) {
        return where;
    }

    /// <summary>
    /// The stride is one byte, so position 10 is 10 bytes past the buffer start. There is no bounds
    /// check.
    /// </summary>
    internal static unsafe byte* GetByteAt(DataBufferHandle* slot, ulong position) {
        return *(byte**)slot + position;
    }

    /// <summary>
    /// Same address as GetByteAt.
    /// </summary>
    internal static unsafe byte* GetByteAtAlt(DataBufferHandle* slot, ulong position) {
        return *(byte**)slot + position;
    }

    /// <summary>
    /// Placement form for this tag type: where is returned as is.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* where, aq.__clr_placement_new_t tag) {
        return where;
    }

    /// <summary>
    /// Same packing as PackBigEndianA: 0x12, 0x34, 0x56, 0x78 gives 0x12345678.
    /// </summary>
    internal static uint PackBigEndianB(byte b0, byte b1, byte b2, byte b3) {
        return (((((uint)b0 << 8) | b1) << 8) | b2) << 8 | b3;
    }

    internal static unsafe int NotSupportedStringResult(CPdfTempEnvironment* environment, CPdfStringBuffer* result) {
        // -989 is the code these temp-environment and read-only-host methods return for any
        // operation they do not support.
        return -989;
    }

    /// <summary>
    /// Neither task nor *taskHandle is touched, so the output keeps whatever value the caller left
    /// in it.
    /// </summary>
    internal static unsafe int NotSupportedTaskResult(CPdfTempEnvironment* environment, IPdfAsyncTaskInternal* task, IPdfRefObject** taskHandle) {
        return -989;
    }

    /// <summary>
    /// Always true, and the environment is not read.
    /// </summary>
    internal static unsafe bool IsTempEnvironmentReady(CPdfTempEnvironment* environment) {
        return true;
    }

    /// <summary>
    /// *result is not written, so callers must not read it after this status.
    /// </summary>
    internal static unsafe int NotSupportedEventHandlerResult(CPdfTempEnvironment* environment, CPdfDocument* document, CPdfEventHandler** result) {
        return -989;
    }

    internal static ulong GetMaxBufferSize() {
        // 256 MiB (2^28 bytes) is the largest buffer size this helper reports.
        return 268435456;
    }

    /// <summary>
    /// Same body as GetDocumentEnvironmentImpl and ReadDocumentEnvironmentImpl.
    /// </summary>
    internal static unsafe CPdfDocumentEnvironmentImpl* ReadDocumentEnvironmentImplAlt(DocumentEnvironmentImplHandle* slot) {
        return *(CPdfDocumentEnvironmentImpl**)slot;
    }

    /// <summary>
    /// Nulls the slot without releasing the implementation it pointed to.
    /// </summary>
    internal static unsafe DocumentEnvironmentImplHandle* ClearDocumentEnvironmentImpl(DocumentEnvironmentImplHandle* slot) {
        *(void**)slot = null;
        return slot;
    }

    /// <summary>
    /// ReadEventHandlerRef has the same body, and both return the stored pointer as is.
    /// </summary>
    internal static unsafe CPdfEventHandler* GetEventHandlerRef(EventHandlerHandle* slot) {
        return *(CPdfEventHandler**)slot;
    }

    internal static unsafe CPdfEventHandler* ReadEventHandlerRef(EventHandlerHandle* slot) {
        return *(CPdfEventHandler**)slot;
    }

    /// <summary>
    /// Nulls the stored handler pointer without releasing it.
    /// </summary>
    internal static unsafe EventHandlerHandle* ClearEventHandlerRef(EventHandlerHandle* slot) {
        *(void**)slot = null;
        return slot;
    }

    /// <summary>
    /// Returns the stored temp environment pointer. ReadTempEnvironment is identical.
    /// </summary>
    internal static unsafe CPdfTempEnvironment* GetTempEnvironment(TempEnvironmentHandle* slot) {
        return *(CPdfTempEnvironment**)slot;
    }

    internal static unsafe CPdfTempEnvironment* ReadTempEnvironment(TempEnvironmentHandle* slot) {
        return *(CPdfTempEnvironment**)slot;
    }

    /// <summary>
    /// Stores the pointer and returns the slot. The previous pointer is not released.
    /// </summary>
    internal static unsafe TempEnvironmentHandle* SetTempEnvironment(TempEnvironmentHandle* slot, CPdfTempEnvironment* obj) {
        *(CPdfTempEnvironment**)slot = obj;
        return slot;
    }

    /// <summary>
    /// ReadDocumentEnvironment returns the same stored pointer.
    /// </summary>
    internal static unsafe CPdfDocumentEnvironment* GetDocumentEnvironment(DocumentEnvironmentHandle* slot) {
        return *(CPdfDocumentEnvironment**)slot;
    }

    internal static unsafe CPdfDocumentEnvironment* ReadDocumentEnvironment(DocumentEnvironmentHandle* slot) {
        return *(CPdfDocumentEnvironment**)slot;
    }

    /// <summary>
    /// Only the slot is cleared, and the environment itself is left alone.
    /// </summary>
    internal static unsafe DocumentEnvironmentHandle* ClearDocumentEnvironment(DocumentEnvironmentHandle* slot) {
        *(void**)slot = null;
        return slot;
    }

    /// <summary>
    /// No-op placement delete for this tag type.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* where, bf.__clr_placement_new_t tag) {
    }

    internal static unsafe void* PlacementNew(ulong size, void* where, bf.__clr_placement_new_t tag) {
        return where;
    }

    /// <summary>
    /// Same byte order as the other PackBigEndian helpers.
    /// </summary>
    internal static uint PackBigEndianC(byte b0, byte b1, byte b2, byte b3) {
        return (((((uint)b0 << 8) | b1) << 8) | b2) << 8 | b3;
    }

    internal static unsafe void* DestroyRichTextStyle(CPdfRichTextStyle* style, uint flags) {
        // Same flag protocol: CPdfRichTextStyle_Destruct always runs, and the 208-byte block is freed only when bit 0 is
        // set.
        CPdfRichTextStyle_Destruct(style);
        if ((flags & 1U) != 0)
            delete(style, 208);
        // When bit 0 was set, the returned pointer refers to freed storage.
        return style;
    }

    internal static unsafe void delete(void* pointer, void* where, bi.__clr_placement_new_t tag) {
    }

    internal static unsafe void* PlacementNew(ulong size, void* where, bi.__clr_placement_new_t tag) {
        return where;
    }

    internal static uint PackBigEndianD(byte b0, byte b1, byte b2, byte b3) {
        return (((((uint)b0 << 8) | b1) << 8) | b2) << 8 | b3;
    }

    /// <summary>
    /// Returns the stored standard security handler pointer unchanged.
    /// </summary>
    internal static unsafe CPdfStandardSecurityHandler* GetStandardSecurityHandler(StandardSecurityHandlerHandle* slot) {
        return *(CPdfStandardSecurityHandler**)slot;
    }

    /// <summary>
    /// Nulls the slot without releasing the handler.
    /// </summary>
    internal static unsafe StandardSecurityHandlerHandle* ClearStandardSecurityHandler(StandardSecurityHandlerHandle* slot) {
        *(void**)slot = null;
        return slot;
    }

    /// <summary>
    /// ReadSecurityHandler returns the same stored pointer.
    /// </summary>
    internal static unsafe CPdfSecurityHandler* GetSecurityHandler(SecurityHandlerHandle* slot) {
        return *(CPdfSecurityHandler**)slot;
    }

    internal static unsafe CPdfSecurityHandler* ReadSecurityHandler(SecurityHandlerHandle* slot) {
        return *(CPdfSecurityHandler**)slot;
    }

    /// <summary>
    /// Only the slot is nulled.
    /// </summary>
    internal static unsafe SecurityHandlerHandle* ClearSecurityHandler(SecurityHandlerHandle* slot) {
        *(void**)slot = null;
        return slot;
    }

    /// <summary>
    /// No-op placement delete for this tag type.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* where, ar.__clr_placement_new_t tag) {
    }

    internal static unsafe void* PlacementNew(ulong size, void* where, ar.__clr_placement_new_t tag) {
        return where;
    }

    /// <summary>
    /// Packs the four bytes most significant first.
    /// </summary>
    internal static uint PackBigEndianE(byte b0, byte b1, byte b2, byte b3) {
        return (((((uint)b0 << 8) | b1) << 8) | b2) << 8 | b3;
    }

    /// <summary>
    /// With 8-byte pointers, position 2 lands 16 bytes past the array start. There is no bounds
    /// check.
    /// </summary>
    internal static unsafe ScriptHandle** GetSignatureSlot(ScriptSlotArray* array, ulong position) {
        // This is pointer arithmetic on ScriptHandle*, so the step is one pointer size rather than
        // one byte.
        return *(ScriptHandle***)array + position;
    }

    /// <summary>
    /// Returns the stored signature value pointer unchanged.
    /// </summary>
    internal static unsafe CPdfSignatureValue* GetSignatureValue(SignatureValueHandle* slot) {
        return *(CPdfSignatureValue**)slot;
    }

    /// <summary>
    /// Returns the buffer start, which GetByteAt offsets by position.
    /// </summary>
    internal static unsafe byte* GetBufferPointer(DataBufferHandle* slot) {
        return *(byte**)slot;
    }

    /// <summary>
    /// A null buffer is skipped. The slot is not cleared, so a second call on the same allocated
    /// buffer frees it again.
    /// </summary>
    internal static unsafe void FreeBuffer(DataBufferHandle* slot) {
        void* buffer = *(void**)slot;
        if (buffer != null)
            free(buffer);
    }

    /// <summary>
    /// Same pointer arithmetic as GetSignatureSlot.
    /// </summary>
    internal static unsafe ScriptHandle** GetSignatureSlotAlt(ScriptSlotArray* array, ulong position) {
        return *(ScriptHandle***)array + position;
    }

    /// <summary>
    /// No-op placement delete for this tag type.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* where, u.__clr_placement_new_t tag) {
    }

    internal static unsafe void* PlacementNew(ulong size, void* where, u.__clr_placement_new_t tag) {
        return where;
    }

    /// <summary>
    /// Same big-endian packing as PackBigEndianA.
    /// </summary>
    internal static uint PackBigEndianF(byte b0, byte b1, byte b2, byte b3) {
        return (((((uint)b0 << 8) | b1) << 8) | b2) << 8 | b3;
    }

    /// <summary>
    /// No-op placement delete for this tag type.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* where, bn.__clr_placement_new_t tag) {
    }

    internal static unsafe void* PlacementNew(ulong size, void* where, bn.__clr_placement_new_t tag) {
        return where;
    }

    internal static uint PackBigEndianG(byte b0, byte b1, byte b2, byte b3) {
        return (((((uint)b0 << 8) | b1) << 8) | b2) << 8 | b3;
    }

    /// <summary>
    /// The data is not consumed and len is not checked. The host only reports the not-supported
    /// code.
    /// </summary>
    internal static unsafe int NotSupportedLayoutWrite(CPdfReadOnlyPageLayoutHost* host, sbyte* data, ulong len) {
        return -989;
    }

    /// <summary>
    /// Empty body, so the host's state does not change.
    /// </summary>
    internal static unsafe void NoOpLayoutHostA(CPdfReadOnlyPageLayoutHost* host) {
    }

    /// <summary>
    /// The buffer at data is not filled, so its contents stay as the caller left them.
    /// </summary>
    internal static unsafe int NotSupportedLayoutRead(CPdfReadOnlyPageLayoutHost* host, sbyte* data, ulong len) {
        return -989;
    }

    /// <summary>
    /// Empty body, like NoOpLayoutHostA.
    /// </summary>
    internal static unsafe void NoOpLayoutHostB(CPdfReadOnlyPageLayoutHost* host) {
    }

    /// <summary>
    /// Always null, so any caller has to handle a missing dispatcher.
    /// </summary>
    internal static unsafe CPdfPageModificationsDispatcher* GetPageModificationsDispatcher(CPdfReadOnlyPageLayoutHost* host) {
        return null;
    }

    /// <summary>
    /// Reinterprets the pointer and forwards to lj_Release. ReleaseKhBuffer takes the same path.
    /// </summary>
    internal static unsafe void ReleaseKgBuffer(kg* buffer) {
        lj_Release((lj*)buffer);
    }

    /// <summary>
    /// Reinterprets the pointer and forwards to li_Release. ReleaseKjBuffer takes the same path.
    /// </summary>
    internal static unsafe void ReleaseKiBuffer(ki* buffer) {
        li_Release((li*)buffer);
    }

    internal static unsafe void ReleaseKhBuffer(kh* buffer) {
        lj_Release((lj*)buffer);
    }

    internal static unsafe void ReleaseKjBuffer(kj* buffer) {
        li_Release((li*)buffer);
    }

    /// <summary>
    /// Returns the stored layout task pointer as is.
    /// </summary>
    internal static unsafe CPdfLoadPageLayoutTask* GetLoadPageLayoutTask(LoadPageLayoutTaskHandle* slot) {
        return *(CPdfLoadPageLayoutTask**)slot;
    }

    /// <summary>
    /// Only the slot is nulled, and the task is not released.
    /// </summary>
    internal static unsafe LoadPageLayoutTaskHandle* ClearLoadPageLayoutTask(LoadPageLayoutTaskHandle* slot) {
        *(void**)slot = null;
        return slot;
    }

    /// <summary>
    /// Returns the stored fragment pointer as is.
    /// </summary>
    internal static unsafe CPdfLogicalStructureFragment* GetLogicalStructureFragment(LogicalStructureFragmentHandle* slot) {
        return *(CPdfLogicalStructureFragment**)slot;
    }

    /// <summary>
    /// Nulls the slot without releasing the fragment.
    /// </summary>
    internal static unsafe LogicalStructureFragmentHandle* ClearLogicalStructureFragment(LogicalStructureFragmentHandle* slot) {
        *(void**)slot = null;
        return slot;
    }

    internal static unsafe void ReleaseLiBuffer(li* buffer) {
        li_Release(buffer);
    }

    internal static unsafe void ReleaseLjBuffer(lj* buffer) {
        lj_Release(buffer);
    }

    /// <summary>
    /// Skips a null buffer and leaves the holder's pointer in place after the free.
    /// </summary>
    internal static unsafe void FreeLoBuffer(lo* holder) {
        void* buffer = *(void**)holder;
        if (buffer != null)
            free(buffer);
    }

    internal static unsafe CPdfPage* GetPage(PageHandle* slot) {
        return *(CPdfPage**)slot;
    }

    internal static unsafe CPdfPageLayout* GetPageLayout(PageLayoutHandle* slot) {
        return *(CPdfPageLayout**)slot;
    }

    /// <summary>
    /// The first field of the object slot is read as a PendingNodeHandle pointer. No type check is
    /// possible at this point.
    /// </summary>
    internal static unsafe PendingNodeHandle* GetPendingNodeHandle(ObjectHandle* slot) {
        return *(PendingNodeHandle**)slot;
    }

    /// <summary>
    /// SetDocument writes the same slot.
    /// </summary>
    internal static unsafe CPdfDocument* GetDocument(PdfDocumentHandle* slot) {
        return *(CPdfDocument**)slot;
    }

    internal static unsafe CPdfContentStreamElement* GetContentStreamElement(ContentStreamElementHandle* slot) {
        return *(CPdfContentStreamElement**)slot;
    }

    /// <summary>
    /// Nulls the slot without releasing the element.
    /// </summary>
    internal static unsafe ContentStreamElementHandle* ClearContentStreamElement(ContentStreamElementHandle* slot) {
        *(void**)slot = null;
        return slot;
    }

    internal static unsafe CPdfDictionary* GetDictionary(DictionaryHandle* slot) {
        return *(CPdfDictionary**)slot;
    }

    /// <summary>
    /// Overwrites the stored dictionary pointer without releasing the previous one.
    /// </summary>
    internal static unsafe DictionaryHandle* SetDictionary(DictionaryHandle* slot, CPdfDictionary* obj) {
        *(CPdfDictionary**)slot = obj;
        return slot;
    }

    /// <summary>
    /// Returns the CompareCaseSensitive result unchanged, including its sign convention.
    /// </summary>
    internal static unsafe int CompareStringCaseSensitive(ScriptHandle* first, ScriptHandle* text) {
        return CompareCaseSensitive(first, text);
    }

    internal static unsafe void* DestroyLhNode(lh.Node* node, uint flags) {
        // Bit 0 of flags decides whether the 24-byte node is freed after lp_Release has released its
        // contents.
        lp_Release((lp*)node);
        if ((flags & 1U) != 0)
            delete(node, 24);
        return node;
    }

    /// <summary>
    /// Same shape as DestroyLhNode but releases through nq_Release. The 24-byte node is freed only
    /// when bit 0 is set.
    /// </summary>
    internal static unsafe void* DestroyLkNode(lk.Node* node, uint flags) {
        nq_Release((nq*)node);
        if ((flags & 1U) != 0)
            delete(node, 24);
        return node;
    }

    /// <summary>
    /// Runs the same lp_Release as DestroyLhNode, but never frees the node.
    /// </summary>
    internal static unsafe void ReleaseLhNode(lh.Node* node) {
        lp_Release((lp*)node);
    }

    /// <summary>
    /// Runs the same nq_Release as DestroyLkNode, but never frees the node.
    /// </summary>
    internal static unsafe void ReleaseLkNode(lk.Node* node) {
        nq_Release((nq*)node);
    }

    /// <summary>
    /// No-op placement delete for this tag type.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* where, j.__clr_placement_new_t tag) {
    }

    internal static unsafe void* PlacementNew(ulong size, void* where, j.__clr_placement_new_t tag) {
        return where;
    }

    internal static uint PackBigEndianH(byte b0, byte b1, byte b2, byte b3) {
        return (((((uint)b0 << 8) | b1) << 8) | b2) << 8 | b3;
    }

    /// <summary>
    /// Empty body, so the handler is left unchanged.
    /// </summary>
    internal static unsafe void NoOpEventHandlerA(CPdfEventHandler* handler) {
    }

    internal static unsafe void NoOpEventHandlerB(CPdfEventHandler* handler) {
    }

    /// <summary>
    /// ReleaseAbrBuffer also forwards to acb_Release.
    /// </summary>
    internal static unsafe void ReleaseAbqBuffer(abq* buffer) {
        acb_Release((acb*)buffer);
    }

    /// <summary>
    /// ReleaseAbtBuffer also forwards to aca_Release.
    /// </summary>
    internal static unsafe void ReleaseAbsBuffer(abs* buffer) {
        aca_Release((aca*)buffer);
    }

    internal static unsafe void ReleaseAbrBuffer(abr* buffer) {
        acb_Release((acb*)buffer);
    }

    internal static unsafe void ReleaseAbtBuffer(abt* buffer) {
        aca_Release((aca*)buffer);
    }

    internal static unsafe void* DestroyObjectMap(xfa.ObjectMap* map, uint flags) {
        // Bit 0 of flags decides whether the 40-byte map is freed after XfaObjectMap_Destruct has run.
        XfaObjectMap_Destruct(map);
        if ((flags & 1U) != 0)
            delete(map, 40);
        // When bit 0 was set, the returned pointer refers to freed storage.
        return map;
    }

    /// <summary>
    /// Empty body, so the handler is left unchanged.
    /// </summary>
    internal static unsafe void NoOpXfaEventHandler(CXfaEventHandler* handler) {
    }

    /// <summary>
    /// ReadConsoleTask has the same body.
    /// </summary>
    internal static unsafe ConsoleTaskScope.__l2.CConsoleTask* GetConsoleTask(ConsoleTaskHandle* slot) {
        return *(ConsoleTaskScope.__l2.CConsoleTask**)slot;
    }

    internal static unsafe ConsoleTaskScope.__l2.CConsoleTask* ReadConsoleTask(ConsoleTaskHandle* slot) {
        return *(ConsoleTaskScope.__l2.CConsoleTask**)slot;
    }

    /// <summary>
    /// Stores the task pointer without releasing the previous one.
    /// </summary>
    internal static unsafe ConsoleTaskHandle* SetConsoleTask(ConsoleTaskHandle* slot, ConsoleTaskScope.__l2.CConsoleTask* obj) {
        *(ConsoleTaskScope.__l2.CConsoleTask**)slot = obj;
        return slot;
    }

    /// <summary>
    /// ReadFieldsChangedTask has the same body.
    /// </summary>
    internal static unsafe FieldsChangedTaskScope.__l2.CFieldsChangedTask* GetFieldsChangedTask(FieldsChangedTaskHandle* slot) {
        return *(FieldsChangedTaskScope.__l2.CFieldsChangedTask**)slot;
    }

    internal static unsafe FieldsChangedTaskScope.__l2.CFieldsChangedTask* ReadFieldsChangedTask(FieldsChangedTaskHandle* slot) {
        return *(FieldsChangedTaskScope.__l2.CFieldsChangedTask**)slot;
    }

    /// <summary>
    /// Stores the task pointer without releasing the previous one.
    /// </summary>
    internal static unsafe FieldsChangedTaskHandle* SetFieldsChangedTask(FieldsChangedTaskHandle* slot, FieldsChangedTaskScope.__l2.CFieldsChangedTask* obj) {
        *(FieldsChangedTaskScope.__l2.CFieldsChangedTask**)slot = obj;
        return slot;
    }

    internal static unsafe CPdfOutlineItem* GetOutlineItem(OutlineItemHandle* slot) {
        return *(CPdfOutlineItem**)slot;
    }

    /// <summary>
    /// Overwrites the stored outline item pointer and returns the slot.
    /// </summary>
    internal static unsafe OutlineItemHandle* SetOutlineItem(OutlineItemHandle* slot, CPdfOutlineItem* obj) {
        *(CPdfOutlineItem**)slot = obj;
        return slot;
    }

    internal static unsafe CPdfLinkAnnotation* GetLinkAnnotation(LinkAnnotationHandle* slot) {
        return *(CPdfLinkAnnotation**)slot;
    }

    /// <summary>
    /// Overwrites the stored link annotation pointer. The old pointer is not released.
    /// </summary>
    internal static unsafe LinkAnnotationHandle* SetLinkAnnotation(LinkAnnotationHandle* slot, CPdfLinkAnnotation* obj) {
        *(CPdfLinkAnnotation**)slot = obj;
        return slot;
    }

    /// <summary>
    /// Overwrites the stored widget annotation pointer. The old pointer is not released.
    /// </summary>
    internal static unsafe WidgetAnnotationHandle* SetWidgetAnnotation(WidgetAnnotationHandle* slot, CPdfWidgetAnnotation* obj) {
        *(CPdfWidgetAnnotation**)slot = obj;
        return slot;
    }

    internal static unsafe CXfaEventHandler.CTask* GetXfaTask(XfaTaskHandle* slot) {
        return *(CXfaEventHandler.CTask**)slot;
    }

    internal static unsafe XfaTaskHandle* SetXfaTask(XfaTaskHandle* slot, CXfaEventHandler.CTask* obj) {
        *(CXfaEventHandler.CTask**)slot = obj;
        return slot;
    }

    /// <summary>
    /// Nulls the task slot without releasing the task.
    /// </summary>
    internal static unsafe XfaTaskHandle* ClearXfaTask(XfaTaskHandle* slot) {
        *(void**)slot = null;
        return slot;
    }

    internal static unsafe IPdfEventResultHandler* GetEventResultHandler(EventResultHandlerHandle* slot) {
        return *(IPdfEventResultHandler**)slot;
    }

    /// <summary>
    /// Same body as GetEventResultHandler.
    /// </summary>
    internal static unsafe IPdfEventResultHandler* ReadEventResultHandler(EventResultHandlerHandle* slot) {
        return *(IPdfEventResultHandler**)slot;
    }

    /// <summary>
    /// Nulls the slot without releasing the handler.
    /// </summary>
    internal static unsafe EventResultHandlerHandle* ClearEventResultHandler(EventResultHandlerHandle* slot) {
        *(void**)slot = null;
        return slot;
    }

    internal static unsafe CXfaEventHandler* GetXfaEventHandler(XfaEventHandlerHandle* slot) {
        return *(CXfaEventHandler**)slot;
    }

    /// <summary>
    /// Stores the handler pointer, which ClearEventHandler later nulls without a release.
    /// </summary>
    internal static unsafe XfaEventHandlerHandle* SetXfaEventHandler(XfaEventHandlerHandle* slot, CXfaEventHandler* obj) {
        *(CXfaEventHandler**)slot = obj;
        return slot;
    }

    internal static unsafe CPdfAsyncTask* GetAsyncTask(AsyncTaskHandle* slot) {
        return *(CPdfAsyncTask**)slot;
    }

    internal static unsafe CPdfAsyncTask* ReadAsyncTask(AsyncTaskHandle* slot) {
        return *(CPdfAsyncTask**)slot;
    }

    /// <summary>
    /// Nulls the slot without releasing the task.
    /// </summary>
    internal static unsafe AsyncTaskHandle* ClearAsyncTask(AsyncTaskHandle* slot) {
        *(void**)slot = null;
        return slot;
    }

    /// <summary>
    /// The cast throws if the handle's target is not a PDF.Host. A handle that was allocated but
    /// never set yields null.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe PDF.Host GetHostTarget(ByteRange* slot) {
        return (PDF.Host)GCHandle.FromIntPtr(new IntPtr(*(void**)slot)).Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ByteRange* SetHostTarget(ByteRange* slot, PDF.Host host) {
        // Replaces only the target of an existing handle. The slot must come from AllocHostHandle
        // and must not have been freed.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)slot));
        // Writes through the shared handle entry, so the slot keeps the same value.
        handle.Target = host;
        return slot;
    }

    /// <summary>
    /// The handle is freed before the slot is nulled. After that, GetHostTarget fails on the null
    /// slot instead of reading a released handle.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeHostHandle(ByteRange* slot) {
        GCHandle.FromIntPtr(new IntPtr(*(void**)slot)).Free();
        *(void**)slot = null;
    }

    /// <summary>
    /// Allocates a Normal handle with a null target. SetHostTarget fills it later.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe ByteRange* AllocHostHandle(ByteRange* slot) {
        *(void**)slot = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToPointer();
        return slot;
    }

    internal static unsafe xfa.Xfa* GetXfaDocument(XfaDocumentHandle* slot) {
        return *(xfa.Xfa**)slot;
    }

    internal static unsafe xfa.Xfa* ReadXfaDocument(XfaDocumentHandle* slot) {
        return *(xfa.Xfa**)slot;
    }

    /// <summary>
    /// Only the slot is nulled, and the XFA document is not released.
    /// </summary>
    internal static unsafe XfaDocumentHandle* ClearXfaDocument(XfaDocumentHandle* slot) {
        *(void**)slot = null;
        return slot;
    }

    internal static unsafe void ReleaseAcaBuffer(aca* buffer) {
        aca_Release(buffer);
    }

    internal static unsafe void ReleaseAcbBuffer(acb* buffer) {
        acb_Release(buffer);
    }

    /// <summary>
    /// Overwrites the stored document pointer, which GetDocument then returns.
    /// </summary>
    internal static unsafe PdfDocumentHandle* SetDocument(PdfDocumentHandle* slot, CPdfDocument* obj) {
        *(CPdfDocument**)slot = obj;
        return slot;
    }

    internal static unsafe FormFieldHandle* GetFormFieldHandleAt(FormFieldArray* array, ulong position) {
        // The stride is 8 bytes, the size of one pointer-sized entry, so position 5 is at byte
        // offset 40. There is no bounds check.
        return (FormFieldHandle*)(*(byte**)array + position * 8);
    }

    /// <summary>
    /// Same 8-byte stride as GetFormFieldHandleAt.
    /// </summary>
    internal static unsafe FormFieldHandle* GetFormFieldHandleAtAlt(FormFieldArray* array, ulong position) {
        return (FormFieldHandle*)(*(byte**)array + position * 8);
    }

    /// <summary>
    /// No-op placement delete for this tag type.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* where, ak.__clr_placement_new_t tag) {
    }

    internal static unsafe void* PlacementNew(ulong size, void* where, ak.__clr_placement_new_t tag) {
        return where;
    }

    internal static uint PackBigEndianI(byte b0, byte b1, byte b2, byte b3) {
        return (((((uint)b0 << 8) | b1) << 8) | b2) << 8 | b3;
    }

    /// <summary>
    /// No-op placement delete for this tag type.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* where, af.__clr_placement_new_t tag) {
    }

    internal static unsafe void* PlacementNew(ulong size, void* where, af.__clr_placement_new_t tag) {
        return where;
    }

    internal static uint PackBigEndianJ(byte b0, byte b1, byte b2, byte b3) {
        return (((((uint)b0 << 8) | b1) << 8) | b2) << 8 | b3;
    }

    /// <summary>
    /// No-op placement delete for this tag type.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* where, ai.__clr_placement_new_t tag) {
    }

    internal static unsafe void* PlacementNew(ulong size, void* where, ai.__clr_placement_new_t tag) {
        return where;
    }

    internal static uint PackBigEndianK(byte b0, byte b1, byte b2, byte b3) {
        return (((((uint)b0 << 8) | b1) << 8) | b2) << 8 | b3;
    }

    /// <summary>
    /// No offset is added, so the path-element buffer field sits at the very start of the graphics
    /// object. ResetXpsGraphics relies on the same layout.
    /// </summary>
    internal static unsafe PathElementPointer* GetXpsGraphicsBase(CXpsGraphics* graphics) {
        return (PathElementPointer*)graphics;
    }

    internal static unsafe bool IsRectValid(RectPointer* rects, ulong position) {
        // Checks the half-open range from position to position + 1, which covers exactly one rect.
        return RectPointer_IsRangeValid(rects, position, position + 1);
    }

    /// <summary>
    /// Reads the target of a handle made by AllocXpsResourcesHandle. The cast throws if the target
    /// is some other type.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe PDF.IXpsResources GetXpsResources(AttributeBlock* slot) {
        return (PDF.IXpsResources)GCHandle.FromIntPtr(new IntPtr(*(void**)slot)).Target;
    }

    /// <summary>
    /// Frees the handle and then nulls the slot, so the resources object is no longer kept alive by
    /// this slot.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeXpsResourcesHandle(AttributeBlock* slot) {
        GCHandle.FromIntPtr(new IntPtr(*(void**)slot)).Free();
        *(void**)slot = null;
    }

    /// <summary>
    /// Unlike the Uri, Task and Host slots, the target is supplied at allocation, so there is no
    /// separate set step. The Normal handle keeps resources alive until FreeXpsResourcesHandle.
    /// </summary>
    internal static unsafe AttributeBlock* AllocXpsResourcesHandle(AttributeBlock* slot, PDF.IXpsResources resources) {
        *(void**)slot = GCHandle.ToIntPtr(GCHandle.Alloc(resources)).ToPointer();
        return slot;
    }

    /// <summary>
    /// Reads the writer stored by AllocXmlWriterHandle. The cast throws if the target is not an
    /// XmlWriter.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe XmlWriter GetXmlWriter(ArgumentCell* slot) {
        return (XmlWriter)GCHandle.FromIntPtr(new IntPtr(*(void**)slot)).Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeXmlWriterHandle(ArgumentCell* slot) {
        // Freeing the handle only drops this reference. The writer itself is not closed or flushed
        // here.
        GCHandle.FromIntPtr(new IntPtr(*(void**)slot)).Free();
        *(void**)slot = null;
    }

    /// <summary>
    /// The writer is fixed at allocation and stays reachable until FreeXmlWriterHandle.
    /// </summary>
    internal static unsafe ArgumentCell* AllocXmlWriterHandle(ArgumentCell* slot, XmlWriter writer) {
        *(void**)slot = GCHandle.ToIntPtr(GCHandle.Alloc(writer)).ToPointer();
        return slot;
    }

    internal static unsafe CXpsGraphics.TGraphicsState* GetGraphicsStateAt(GraphicsStateArray* array, ulong position) {
        // Each graphics state takes 496 bytes, so position 2 starts at byte 992. The index is not
        // checked against the stack depth.
        return (CXpsGraphics.TGraphicsState*)(*(byte**)array + position * 496);
    }

    /// <summary>
    /// GetGraphicsStateAtB and GetGraphicsStateAtC compute the same 496-byte stride address.
    /// </summary>
    internal static unsafe CXpsGraphics.TGraphicsState* GetGraphicsStateAtAlt(GraphicsStateArray* array, ulong position) {
        return (CXpsGraphics.TGraphicsState*)(*(byte**)array + position * 496);
    }

    /// <summary>
    /// Skips a null buffer. The slot keeps its pointer after the free.
    /// </summary>
    internal static unsafe void FreeGraphicsStateBuffer(GraphicsStateArray* array) {
        void* buffer = *(void**)array;
        if (buffer != null)
            free(buffer);
    }

    internal static unsafe CXpsGraphics.TPathElement* GetPathElementAt(PathElementPointer* elements, ulong position) {
        // Path elements are 56 bytes apart, so position 4 is at byte 224. There is no bounds
        // check.
        return (CXpsGraphics.TPathElement*)(*(byte**)elements + position * 56);
    }

    /// <summary>
    /// Skips a null buffer. The slot is not cleared afterwards.
    /// </summary>
    internal static unsafe void FreePathElementBuffer(PathElementPointer* elements) {
        void* buffer = *(void**)elements;
        if (buffer != null)
            free(buffer);
    }

    internal static unsafe CXpsGraphics.TGraphicsState* GetGraphicsStateAtB(GraphicsStateArray* array, ulong position) {
        return (CXpsGraphics.TGraphicsState*)(*(byte**)array + position * 496);
    }

    internal static unsafe CXpsGraphics.TGraphicsState* GetGraphicsStateAtC(GraphicsStateArray* array, ulong position) {
        return (CXpsGraphics.TGraphicsState*)(*(byte**)array + position * 496);
    }

    /// <summary>
    /// Same 56-byte stride as GetPathElementAt.
    /// </summary>
    internal static unsafe CXpsGraphics.TPathElement* GetPathElementAtAlt(PathElementPointer* elements, ulong position) {
        return (CXpsGraphics.TPathElement*)(*(byte**)elements + position * 56);
    }

    /// <summary>
    /// No-op placement delete for this tag type.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* where, br.__clr_placement_new_t tag) {
    }

    internal static unsafe void* PlacementNew(ulong size, void* where, br.__clr_placement_new_t tag) {
        return where;
    }

    /// <summary>
    /// The structure-parents value and the executor are ignored, and 0 is always returned.
    /// </summary>
    internal static unsafe int ReturnZeroWithParent(CPdfOperatorExecutor* executor, int nStructParents) {
        return 0;
    }

    /// <summary>
    /// Always returns 0 without reading the executor.
    /// </summary>
    internal static unsafe int ReturnZero(CPdfOperatorExecutor* executor) {
        return 0;
    }

    /// <summary>
    /// The executor is not used. Only the parser is stopped, and through it the error code reaches
    /// the caller.
    /// </summary>
    internal static unsafe void AbortParserA(CPdfOperatorExecutor* executor, CPdfParser* parser) {
        // Stops the parser with code -999.
        CPdfParser_StopWithError(parser, -999);
    }

    /// <summary>
    /// Same body as AbortParserA, also stopping with -999.
    /// </summary>
    internal static unsafe void AbortParserB(CPdfOperatorExecutor* executor, CPdfParser* parser) {
        CPdfParser_StopWithError(parser, -999);
    }

    /// <summary>
    /// Empty body, so the parser is left to run.
    /// </summary>
    internal static unsafe void NoOpOperatorParser(CPdfOperatorExecutor* executor, CPdfParser* parser) {
    }

    /// <summary>
    /// Neither flag is written, so both keep the values the caller set before the call.
    /// </summary>
    internal static unsafe void NoOpOperatorDecode(CPdfOperatorExecutor* executor, bool* decode, bool* cacheEncodedData) {
    }

    /// <summary>
    /// Same big-endian packing as the other PackBigEndian helpers.
    /// </summary>
    internal static uint PackBigEndianL(byte b0, byte b1, byte b2, byte b3) {
        return (((((uint)b0 << 8) | b1) << 8) | b2) << 8 | b3;
    }

    internal static unsafe void ResetXpsGraphics(CXpsGraphics* graphics) {
        // Resets the path-element buffer at the start of the graphics object to zero.
        PathElementPointer_Resize((PathElementPointer*)graphics, 0);
    }

    /// <summary>
    /// The operands are not read, and 0 is returned.
    /// </summary>
    internal static unsafe int ReturnZeroXps(CXpsOperatorExecutor* executor, ObjectSlotPointer* operands) {
        return 0;
    }

    /// <summary>
    /// Same body as ReturnZeroXps.
    /// </summary>
    internal static unsafe int ReturnZeroXpsAlt(CXpsOperatorExecutor* executor, ObjectSlotPointer* operands) {
        return 0;
    }

    /// <summary>
    /// Both calls get the same executor and operands, in this fixed order.
    /// </summary>
    internal static unsafe int ExecuteXpsOperator(CXpsOperatorExecutor* executor, ObjectSlotPointer* operands) {
        // idk runs first for its side effects, and the result comes only from iec.
        idk(executor, operands);
        return iec(executor, operands);
    }
}
