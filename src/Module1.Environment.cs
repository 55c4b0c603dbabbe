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
    internal static unsafe bool IsDocumentEnvironmentReady(CPdfDocumentEnvironment* a) {
        return true;
    }

    internal static unsafe void ConfigureFontLookup(CPdfEnvironment* a, CPdfSystemFontLocator* fontLocator, CPdfFontDescriptor* fontDescriptor) {
    }

    internal static unsafe std._Iterator_base12* CopyIteratorState(std._Iterator_base12* a, std._Iterator_base12* _Right) {
        *(void**)a = *(void**)_Right;
        return a;
    }

    internal static unsafe void ReleaseEwState(ew* a) {
        TreeBase_Release((TreeBase*)a);
    }

    internal static unsafe void ReleaseWuState(wu* a) {
        TreeBase_Release((TreeBase*)a);
    }

    internal static unsafe void* DestroySystemIcons(CPdfSystemIcons* a, uint A_0) {
        // Runs the teardown first. Memory is released only when bit 0 of A_0 is set, so a call
        // with the bit clear only destroys the object in place and leaves its storage to the
        // caller.
        PdfDocumentHandle_Release((PdfDocumentHandle*)a);
        if ((A_0 & 1U) != 0)
            delete(a, 8);
        return a;
    }

    internal static unsafe void FinalizeSystemIcons(CPdfSystemIcons* a) {
        PdfDocumentHandle_Release((PdfDocumentHandle*)a);
    }

    internal static string GetResourcesPath() {
        // The folder is taken from the location of this assembly, not the working directory, so
        // the resources must be deployed next to the DLL.
        string path = Assembly.GetExecutingAssembly().Location;
        path = Path.GetDirectoryName(path);
        // Returns a path with a trailing backslash so callers can append a file or folder name
        // directly.
        return path + "\\Resources\\";
    }

    internal static string GetCMapFolderPath() {
        return GetResourcesPath() + "CMap\\";
    }

    internal static unsafe string GetCMapFilePath(CPdfEnvironment* a, sbyte* name) {
        // The name is read as a null-terminated 8-bit string. It is appended as given, with no
        // check, so it must be a bare file name inside the CMap folder.
        return GetResourcesPath() + "CMap\\" + new string(name);
    }

    internal static unsafe int OpenFileForEnvironment(CPdfEnvironment* a, ScriptHandle* path, int mode, CPdfFile** result) {
        return CPdfFile_Open(path, mode, result);
    }

    internal static unsafe void SleepMilliseconds(CPdfEnvironment* a, int ms) {
        Thread.Sleep(ms);
    }

    internal static unsafe CPdfSystemIcons* ResetSystemIcons(CPdfSystemIcons* a) {
        *(void**)a = null;
        return a;
    }

    internal static unsafe int CreateSyncLock(CPdfEnvironment* a, IPdfSyncLock** result) {
        CPdfLock* syncLock = CPdfLock_Create();
        // -1000 reports an allocation failure. The output is written only on success, so *result
        // is left untouched when the call fails.
        if (syncLock == null)
            return -1000;
        *result = (IPdfSyncLock*)syncLock;
        return 0;
    }

    internal static unsafe CPdfDocumentEnvironmentImpl* GetDocumentEnvironmentImpl(DocumentEnvironmentImplHandle* a) {
        return *(CPdfDocumentEnvironmentImpl**)a;
    }

    internal static unsafe CPdfDocumentEnvironmentImpl* ReadDocumentEnvironmentImpl(DocumentEnvironmentImplHandle* a) {
        return *(CPdfDocumentEnvironmentImpl**)a;
    }

    internal static unsafe DocumentEnvironmentImplHandle* SetDocumentEnvironmentImpl(DocumentEnvironmentImplHandle* a, CPdfDocumentEnvironmentImpl* obj) {
        *(CPdfDocumentEnvironmentImpl**)a = obj;
        return a;
    }

    internal static unsafe CPdfTaskHandle* GetTaskHandle(TaskHandlePointer* a) {
        return *(CPdfTaskHandle**)a;
    }

    internal static unsafe CPdfTaskHandle* ReadTaskHandle(TaskHandlePointer* a) {
        return *(CPdfTaskHandle**)a;
    }

    internal static unsafe TaskHandlePointer* SetTaskHandle(TaskHandlePointer* a, CPdfTaskHandle* obj) {
        *(CPdfTaskHandle**)a = obj;
        return a;
    }

    internal static unsafe CPdfTextRecognizerImpl* GetTextRecognizer(TextRecognizerHandle* a) {
        return *(CPdfTextRecognizerImpl**)a;
    }

    internal static unsafe CPdfTextRecognizerImpl* ReadTextRecognizer(TextRecognizerHandle* a) {
        return *(CPdfTextRecognizerImpl**)a;
    }

    internal static unsafe TextRecognizerHandle* ClearTextRecognizer(TextRecognizerHandle* a) {
        *(void**)a = null;
        return a;
    }

    [SecuritySafeCritical]
    internal static unsafe Uri GetUriTarget(WindowSlot* a) {
        // Throws if the slot is null or freed. The cast fails if the target is not a Uri, and a
        // handle that was allocated but never set yields null.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)a));
        return (Uri)handle.Target;
    }

    [SecuritySafeCritical]
    internal static unsafe Uri ReadUriTarget(WindowSlot* a) {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)a));
        return (Uri)handle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe WindowSlot* SetUriTarget(WindowSlot* a, Uri t) {
        // The slot must already hold a handle from AllocUriHandle, because FromIntPtr on a null or
        // freed slot fails. Only the handle's target changes, so native code holding the slot sees
        // the new Uri without a reallocation.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)a));
        handle.Target = t;
        return a;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeUriHandle(WindowSlot* a) {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)a));
        // Free must come before the slot is nulled, and the slot is nulled so that a second free
        // or a later read fails on a null pointer instead of reusing a released handle.
        handle.Free();
        *(void**)a = null;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe WindowSlot* AllocUriHandle(WindowSlot* a) {
        *(void**)a = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToPointer();
        return a;
    }

    internal static unsafe CXfaEventHandler* GetEventHandler(XfaEventHandlerHandle* a) {
        return *(CXfaEventHandler**)a;
    }

    internal static unsafe CXfaEventHandler* ReadEventHandler(XfaEventHandlerHandle* a) {
        return *(CXfaEventHandler**)a;
    }

    internal static unsafe XfaEventHandlerHandle* ClearEventHandler(XfaEventHandlerHandle* a) {
        *(void**)a = null;
        return a;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe QuotaTicket* SetTaskGcHandle(QuotaTicket* a, Task t) {
        // Same handle protocol as the Uri slot. AllocTaskGcHandle must run first, and the slot
        // keeps the Task reachable until FreeTaskGcHandle.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)a));
        handle.Target = t;
        return a;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeTaskGcHandle(QuotaTicket* a) {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)a));
        // The slot is cleared after Free so that a released handle cannot be converted back and
        // used.
        handle.Free();
        *(void**)a = null;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe QuotaTicket* AllocTaskGcHandle(QuotaTicket* a) {
        *(void**)a = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToPointer();
        return a;
    }

    [SecuritySafeCritical]
    internal static unsafe PDF.Environment GetEnvironmentTarget2(QueryToken* a) {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)a));
        return (PDF.Environment)handle.Target;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe QueryToken* AllocEnvironmentHandle(QueryToken* a) {
        *(void**)a = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToPointer();
        return a;
    }

    internal static unsafe CPdfFile* GetFile(FileHandle* a) {
        return *(CPdfFile**)a;
    }

    internal static unsafe void ReleaseTree(TreeBase* a) {
        TreeBase_Release(a);
    }

    internal static unsafe void ReleaseFi(fi* a) {
        fi_Release(a);
    }

    internal static unsafe void FreeFj(fj* a) {
        // A null buffer is skipped, so calling this on an empty or already-cleared holder does
        // nothing. The holder is not nulled, so calling it twice on an allocated buffer frees it
        // twice.
        void* buffer = *(void**)a;
        if (buffer != null)
            free(buffer);
    }

    internal static unsafe void FreeFk(fk* a) {
        void* buffer = *(void**)a;
        if (buffer != null)
            free(buffer);
    }

    internal static unsafe gc* GetTreeNode(TreeBase.TreeBaseIterator* a) {
        return *(gc**)a;
    }

    internal static unsafe bool IsSameTreeIterator(TreeBase.TreeBaseIterator* a, TreeBase.TreeBaseIterator* it) {
        // Returns true when the two iterators point at different nodes, despite the method name,
        // so callers can use it as a loop "not at end" test.
        return *(void**)a != *(void**)it;
    }

    internal static unsafe TreeBase.TreeBaseIterator* ResetTreeIterator(TreeBase* a, TreeBase.TreeBaseIterator* b) {
        *(void**)b = null;
        return b;
    }

    internal static unsafe TreeBase.TreeBaseIterator* SetTreeIteratorNode(TreeBase.TreeBaseIterator* a, TreeBase* tree, TreeBase.TNode* node) {
        *(TreeBase.TNode**)a = node;
        return a;
    }

    internal static unsafe int CompareUInt(uint* l, uint* r) {
        uint left = *l;
        uint right = *r;
        // Three-way comparison that returns -1, 0 or 1. Comparing directly avoids the overflow
        // that subtracting two uints would cause.
        if (left < right)
            return -1;
        return left > right ? 1 : 0;
    }

    internal static unsafe std.yn* AssignIteratorYn(std.yn* a, std.yn* A_0) {
        return a;
    }

    internal static unsafe std.yo* AssignIteratorYo(std.yo* a, std.yo* A_0) {
        return a;
    }

    internal static unsafe void delete(void* A_0, void* A_1, bh.__clr_placement_new_t A_2) {
    }

    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, bh.__clr_placement_new_t __unnamed002) {
        // Placement form: it returns the given address without allocating anything, and the
        // matching delete does nothing.
        return _Where;
    }

    internal static uint PackBigEndianA(byte b0, byte b1, byte b2, byte b3) {
        // Packs the four bytes most significant first. Example: 0x12, 0x34, 0x56, 0x78 gives
        // 0x12345678. Each byte is widened to uint before shifting, so no bits are lost.
        return (((((uint)b0 << 8) | b1) << 8) | b2) << 8 | b3;
    }

    internal static unsafe int InitTesseract(tesseract.TessBaseAPI* a, sbyte* datapath, sbyte* language) {
        // Uses the default engine mode and passes no config files or variables. The return value
        // from TessBaseAPI_Init is passed back to the caller unchanged.
        return TessBaseAPI_Init(a, datapath, language, tesseract.OcrEngineMode.OEM_DEFAULT, null, 0, null, null, false);
    }

    internal static unsafe void DoubleBitmapSize(CPdfTextRecognizerImpl* a, double pageWidth, double pageHeight, ulong* bitmapWidth, ulong* bitmapHeight, TPdfPixelFormat* format) {
        *bitmapWidth = *bitmapWidth * 2;
        *bitmapHeight = *bitmapHeight * 2;
    }

    internal static unsafe void ReleaseResultIterator(tesseract.ResultIterator* a) {
        LTRResultIterator_Destruct((tesseract.LTRResultIterator*)a);
    }

    internal static unsafe CPdfRect* GetRectAt(RectPointer* a, ulong position) {
        // Each element is 32 bytes, so position 3 is 96 bytes past the buffer start. No bounds
        // check is done, so the caller must keep position within the allocated count.
        return (CPdfRect*)(*(byte**)a + position * 32);
    }

    internal static unsafe void FreeRectBuffer(RectPointer* a) {
        void* buffer = *(void**)a;
        if (buffer != null)
            free(buffer);
    }

    internal static unsafe TextRecognizerHandle* SetTextRecognizer(TextRecognizerHandle* a, CPdfTextRecognizerImpl* obj) {
        *(CPdfTextRecognizerImpl**)a = obj;
        return a;
    }

    internal static unsafe CPdfRect* GetRectAtAlt(RectPointer* a, ulong position) {
        return (CPdfRect*)(*(byte**)a + position * 32);
    }

    internal static unsafe void delete(void* A_0, void* A_1, bb.__clr_placement_new_t A_2) {
    }

    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, bb.__clr_placement_new_t __unnamed002) {
        return _Where;
    }

    internal static unsafe byte* GetByteAt(DataBufferHandle* a, ulong position) {
        return *(byte**)a + position;
    }

    internal static unsafe byte* GetByteAtAlt(DataBufferHandle* a, ulong position) {
        return *(byte**)a + position;
    }

    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, aq.__clr_placement_new_t __unnamed002) {
        return _Where;
    }

    internal static uint PackBigEndianB(byte b0, byte b1, byte b2, byte b3) {
        return (((((uint)b0 << 8) | b1) << 8) | b2) << 8 | b3;
    }

    internal static unsafe int NotSupportedStringResult(CPdfTempEnvironment* a, CPdfStringBuffer* result) {
        // -989 is the code these temp-environment and read-only-host methods return for any
        // operation they do not support.
        return -989;
    }

    internal static unsafe int NotSupportedTaskResult(CPdfTempEnvironment* a, IPdfAsyncTaskInternal* task, IPdfRefObject** taskHandle) {
        return -989;
    }

    internal static unsafe bool IsTempEnvironmentReady(CPdfTempEnvironment* a) {
        return true;
    }

    internal static unsafe int NotSupportedEventHandlerResult(CPdfTempEnvironment* a, CPdfDocument* document, CPdfEventHandler** result) {
        return -989;
    }

    internal static ulong GetMaxBufferSize() {
        // 256 MiB (2^28 bytes) is the largest buffer size this helper reports.
        return 268435456;
    }

    internal static unsafe CPdfDocumentEnvironmentImpl* ReadDocumentEnvironmentImplAlt(DocumentEnvironmentImplHandle* a) {
        return *(CPdfDocumentEnvironmentImpl**)a;
    }

    internal static unsafe DocumentEnvironmentImplHandle* ClearDocumentEnvironmentImpl(DocumentEnvironmentImplHandle* a) {
        *(void**)a = null;
        return a;
    }

    internal static unsafe CPdfEventHandler* GetEventHandlerRef(EventHandlerHandle* a) {
        return *(CPdfEventHandler**)a;
    }

    internal static unsafe CPdfEventHandler* ReadEventHandlerRef(EventHandlerHandle* a) {
        return *(CPdfEventHandler**)a;
    }

    internal static unsafe EventHandlerHandle* ClearEventHandlerRef(EventHandlerHandle* a) {
        *(void**)a = null;
        return a;
    }

    internal static unsafe CPdfTempEnvironment* GetTempEnvironment(TempEnvironmentHandle* a) {
        return *(CPdfTempEnvironment**)a;
    }

    internal static unsafe CPdfTempEnvironment* ReadTempEnvironment(TempEnvironmentHandle* a) {
        return *(CPdfTempEnvironment**)a;
    }

    internal static unsafe TempEnvironmentHandle* SetTempEnvironment(TempEnvironmentHandle* a, CPdfTempEnvironment* obj) {
        *(CPdfTempEnvironment**)a = obj;
        return a;
    }

    internal static unsafe CPdfDocumentEnvironment* GetDocumentEnvironment(DocumentEnvironmentHandle* a) {
        return *(CPdfDocumentEnvironment**)a;
    }

    internal static unsafe CPdfDocumentEnvironment* ReadDocumentEnvironment(DocumentEnvironmentHandle* a) {
        return *(CPdfDocumentEnvironment**)a;
    }

    internal static unsafe DocumentEnvironmentHandle* ClearDocumentEnvironment(DocumentEnvironmentHandle* a) {
        *(void**)a = null;
        return a;
    }

    internal static unsafe void delete(void* A_0, void* A_1, bf.__clr_placement_new_t A_2) {
    }

    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, bf.__clr_placement_new_t __unnamed002) {
        return _Where;
    }

    internal static uint PackBigEndianC(byte b0, byte b1, byte b2, byte b3) {
        return (((((uint)b0 << 8) | b1) << 8) | b2) << 8 | b3;
    }

    internal static unsafe void* DestroyRichTextStyle(CPdfRichTextStyle* a, uint A_0) {
        // Same flag protocol: CPdfRichTextStyle_Destruct always runs, and the 208-byte block is freed only when bit 0 is
        // set.
        CPdfRichTextStyle_Destruct(a);
        if ((A_0 & 1U) != 0)
            delete(a, 208);
        return a;
    }

    internal static unsafe void delete(void* A_0, void* A_1, bi.__clr_placement_new_t A_2) {
    }

    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, bi.__clr_placement_new_t __unnamed002) {
        return _Where;
    }

    internal static uint PackBigEndianD(byte b0, byte b1, byte b2, byte b3) {
        return (((((uint)b0 << 8) | b1) << 8) | b2) << 8 | b3;
    }

    internal static unsafe CPdfStandardSecurityHandler* GetStandardSecurityHandler(StandardSecurityHandlerHandle* a) {
        return *(CPdfStandardSecurityHandler**)a;
    }

    internal static unsafe StandardSecurityHandlerHandle* ClearStandardSecurityHandler(StandardSecurityHandlerHandle* a) {
        *(void**)a = null;
        return a;
    }

    internal static unsafe CPdfSecurityHandler* GetSecurityHandler(SecurityHandlerHandle* a) {
        return *(CPdfSecurityHandler**)a;
    }

    internal static unsafe CPdfSecurityHandler* ReadSecurityHandler(SecurityHandlerHandle* a) {
        return *(CPdfSecurityHandler**)a;
    }

    internal static unsafe SecurityHandlerHandle* ClearSecurityHandler(SecurityHandlerHandle* a) {
        *(void**)a = null;
        return a;
    }

    internal static unsafe void delete(void* A_0, void* A_1, ar.__clr_placement_new_t A_2) {
    }

    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, ar.__clr_placement_new_t __unnamed002) {
        return _Where;
    }

    internal static uint PackBigEndianE(byte b0, byte b1, byte b2, byte b3) {
        return (((((uint)b0 << 8) | b1) << 8) | b2) << 8 | b3;
    }

    internal static unsafe ScriptHandle** GetSignatureSlot(ScriptSlotArray* a, ulong position) {
        // This is pointer arithmetic on ScriptHandle*, so the step is one pointer size rather than
        // one byte.
        return *(ScriptHandle***)a + position;
    }

    internal static unsafe CPdfSignatureValue* GetSignatureValue(SignatureValueHandle* a) {
        return *(CPdfSignatureValue**)a;
    }

    internal static unsafe byte* GetBufferPointer(DataBufferHandle* a) {
        return *(byte**)a;
    }

    internal static unsafe void FreeBuffer(DataBufferHandle* a) {
        void* buffer = *(void**)a;
        if (buffer != null)
            free(buffer);
    }

    internal static unsafe ScriptHandle** GetSignatureSlotAlt(ScriptSlotArray* a, ulong position) {
        return *(ScriptHandle***)a + position;
    }

    internal static unsafe void delete(void* A_0, void* A_1, u.__clr_placement_new_t A_2) {
    }

    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, u.__clr_placement_new_t __unnamed002) {
        return _Where;
    }

    internal static uint PackBigEndianF(byte b0, byte b1, byte b2, byte b3) {
        return (((((uint)b0 << 8) | b1) << 8) | b2) << 8 | b3;
    }

    internal static unsafe void delete(void* A_0, void* A_1, bn.__clr_placement_new_t A_2) {
    }

    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, bn.__clr_placement_new_t __unnamed002) {
        return _Where;
    }

    internal static uint PackBigEndianG(byte b0, byte b1, byte b2, byte b3) {
        return (((((uint)b0 << 8) | b1) << 8) | b2) << 8 | b3;
    }

    internal static unsafe int NotSupportedLayoutWrite(CPdfReadOnlyPageLayoutHost* a, sbyte* data, ulong len) {
        return -989;
    }

    internal static unsafe void NoOpLayoutHostA(CPdfReadOnlyPageLayoutHost* a) {
    }

    internal static unsafe int NotSupportedLayoutRead(CPdfReadOnlyPageLayoutHost* a, sbyte* data, ulong len) {
        return -989;
    }

    internal static unsafe void NoOpLayoutHostB(CPdfReadOnlyPageLayoutHost* a) {
    }

    internal static unsafe CPdfPageModificationsDispatcher* GetPageModificationsDispatcher(CPdfReadOnlyPageLayoutHost* a) {
        return null;
    }

    internal static unsafe void ReleaseKgBuffer(kg* a) {
        lj_Release((lj*)a);
    }

    internal static unsafe void ReleaseKiBuffer(ki* a) {
        li_Release((li*)a);
    }

    internal static unsafe void ReleaseKhBuffer(kh* a) {
        lj_Release((lj*)a);
    }

    internal static unsafe void ReleaseKjBuffer(kj* a) {
        li_Release((li*)a);
    }

    internal static unsafe CPdfLoadPageLayoutTask* GetLoadPageLayoutTask(LoadPageLayoutTaskHandle* a) {
        return *(CPdfLoadPageLayoutTask**)a;
    }

    internal static unsafe LoadPageLayoutTaskHandle* ClearLoadPageLayoutTask(LoadPageLayoutTaskHandle* a) {
        *(void**)a = null;
        return a;
    }

    internal static unsafe CPdfLogicalStructureFragment* GetLogicalStructureFragment(LogicalStructureFragmentHandle* a) {
        return *(CPdfLogicalStructureFragment**)a;
    }

    internal static unsafe LogicalStructureFragmentHandle* ClearLogicalStructureFragment(LogicalStructureFragmentHandle* a) {
        *(void**)a = null;
        return a;
    }

    internal static unsafe void ReleaseLiBuffer(li* a) {
        li_Release(a);
    }

    internal static unsafe void ReleaseLjBuffer(lj* a) {
        lj_Release(a);
    }

    internal static unsafe void FreeLoBuffer(lo* a) {
        void* buffer = *(void**)a;
        if (buffer != null)
            free(buffer);
    }

    internal static unsafe CPdfPage* GetPage(PageHandle* a) {
        return *(CPdfPage**)a;
    }

    internal static unsafe CPdfPageLayout* GetPageLayout(PageLayoutHandle* a) {
        return *(CPdfPageLayout**)a;
    }

    internal static unsafe PendingNodeHandle* GetPendingNodeHandle(ObjectHandle* a) {
        return *(PendingNodeHandle**)a;
    }

    internal static unsafe CPdfDocument* GetDocument(PdfDocumentHandle* a) {
        return *(CPdfDocument**)a;
    }

    internal static unsafe CPdfContentStreamElement* GetContentStreamElement(ContentStreamElementHandle* a) {
        return *(CPdfContentStreamElement**)a;
    }

    internal static unsafe ContentStreamElementHandle* ClearContentStreamElement(ContentStreamElementHandle* a) {
        *(void**)a = null;
        return a;
    }

    internal static unsafe CPdfDictionary* GetDictionary(DictionaryHandle* a) {
        return *(CPdfDictionary**)a;
    }

    internal static unsafe DictionaryHandle* SetDictionary(DictionaryHandle* a, CPdfDictionary* obj) {
        *(CPdfDictionary**)a = obj;
        return a;
    }

    internal static unsafe int CompareStringCaseSensitive(ScriptHandle* a, ScriptHandle* text) {
        return CompareCaseSensitive(a, text);
    }

    internal static unsafe void* DestroyLhNode(lh.Node* a, uint A_0) {
        // Bit 0 of A_0 decides whether the 24-byte node is freed after lp_Release has released its
        // contents.
        lp_Release((lp*)a);
        if ((A_0 & 1U) != 0)
            delete(a, 24);
        return a;
    }

    internal static unsafe void* DestroyLkNode(lk.Node* a, uint A_0) {
        nq_Release((nq*)a);
        if ((A_0 & 1U) != 0)
            delete(a, 24);
        return a;
    }

    internal static unsafe void ReleaseLhNode(lh.Node* a) {
        lp_Release((lp*)a);
    }

    internal static unsafe void ReleaseLkNode(lk.Node* a) {
        nq_Release((nq*)a);
    }

    internal static unsafe void delete(void* A_0, void* A_1, j.__clr_placement_new_t A_2) {
    }

    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, j.__clr_placement_new_t __unnamed002) {
        return _Where;
    }

    internal static uint PackBigEndianH(byte b0, byte b1, byte b2, byte b3) {
        return (((((uint)b0 << 8) | b1) << 8) | b2) << 8 | b3;
    }

    internal static unsafe void NoOpEventHandlerA(CPdfEventHandler* a) {
    }

    internal static unsafe void NoOpEventHandlerB(CPdfEventHandler* a) {
    }

    internal static unsafe void ReleaseAbqBuffer(abq* a) {
        acb_Release((acb*)a);
    }

    internal static unsafe void ReleaseAbsBuffer(abs* a) {
        aca_Release((aca*)a);
    }

    internal static unsafe void ReleaseAbrBuffer(abr* a) {
        acb_Release((acb*)a);
    }

    internal static unsafe void ReleaseAbtBuffer(abt* a) {
        aca_Release((aca*)a);
    }

    internal static unsafe void* DestroyObjectMap(xfa.ObjectMap* a, uint A_0) {
        // Bit 0 of A_0 decides whether the 40-byte map is freed after XfaObjectMap_Destruct has run.
        XfaObjectMap_Destruct(a);
        if ((A_0 & 1U) != 0)
            delete(a, 40);
        return a;
    }

    internal static unsafe void NoOpXfaEventHandler(CXfaEventHandler* a) {
    }

    internal static unsafe ConsoleTaskScope.__l2.CConsoleTask* GetConsoleTask(ConsoleTaskHandle* a) {
        return *(ConsoleTaskScope.__l2.CConsoleTask**)a;
    }

    internal static unsafe ConsoleTaskScope.__l2.CConsoleTask* ReadConsoleTask(ConsoleTaskHandle* a) {
        return *(ConsoleTaskScope.__l2.CConsoleTask**)a;
    }

    internal static unsafe ConsoleTaskHandle* SetConsoleTask(ConsoleTaskHandle* a, ConsoleTaskScope.__l2.CConsoleTask* obj) {
        *(ConsoleTaskScope.__l2.CConsoleTask**)a = obj;
        return a;
    }

    internal static unsafe FieldsChangedTaskScope.__l2.CFieldsChangedTask* GetFieldsChangedTask(FieldsChangedTaskHandle* a) {
        return *(FieldsChangedTaskScope.__l2.CFieldsChangedTask**)a;
    }

    internal static unsafe FieldsChangedTaskScope.__l2.CFieldsChangedTask* ReadFieldsChangedTask(FieldsChangedTaskHandle* a) {
        return *(FieldsChangedTaskScope.__l2.CFieldsChangedTask**)a;
    }

    internal static unsafe FieldsChangedTaskHandle* SetFieldsChangedTask(FieldsChangedTaskHandle* a, FieldsChangedTaskScope.__l2.CFieldsChangedTask* obj) {
        *(FieldsChangedTaskScope.__l2.CFieldsChangedTask**)a = obj;
        return a;
    }

    internal static unsafe CPdfOutlineItem* GetOutlineItem(OutlineItemHandle* a) {
        return *(CPdfOutlineItem**)a;
    }

    internal static unsafe OutlineItemHandle* SetOutlineItem(OutlineItemHandle* a, CPdfOutlineItem* obj) {
        *(CPdfOutlineItem**)a = obj;
        return a;
    }

    internal static unsafe CPdfLinkAnnotation* GetLinkAnnotation(LinkAnnotationHandle* a) {
        return *(CPdfLinkAnnotation**)a;
    }

    internal static unsafe LinkAnnotationHandle* SetLinkAnnotation(LinkAnnotationHandle* a, CPdfLinkAnnotation* obj) {
        *(CPdfLinkAnnotation**)a = obj;
        return a;
    }

    internal static unsafe WidgetAnnotationHandle* SetWidgetAnnotation(WidgetAnnotationHandle* a, CPdfWidgetAnnotation* obj) {
        *(CPdfWidgetAnnotation**)a = obj;
        return a;
    }

    internal static unsafe CXfaEventHandler.CTask* GetXfaTask(XfaTaskHandle* a) {
        return *(CXfaEventHandler.CTask**)a;
    }

    internal static unsafe XfaTaskHandle* SetXfaTask(XfaTaskHandle* a, CXfaEventHandler.CTask* obj) {
        *(CXfaEventHandler.CTask**)a = obj;
        return a;
    }

    internal static unsafe XfaTaskHandle* ClearXfaTask(XfaTaskHandle* a) {
        *(void**)a = null;
        return a;
    }

    internal static unsafe IPdfEventResultHandler* GetEventResultHandler(EventResultHandlerHandle* a) {
        return *(IPdfEventResultHandler**)a;
    }

    internal static unsafe IPdfEventResultHandler* ReadEventResultHandler(EventResultHandlerHandle* a) {
        return *(IPdfEventResultHandler**)a;
    }

    internal static unsafe EventResultHandlerHandle* ClearEventResultHandler(EventResultHandlerHandle* a) {
        *(void**)a = null;
        return a;
    }

    internal static unsafe CXfaEventHandler* GetXfaEventHandler(XfaEventHandlerHandle* a) {
        return *(CXfaEventHandler**)a;
    }

    internal static unsafe XfaEventHandlerHandle* SetXfaEventHandler(XfaEventHandlerHandle* a, CXfaEventHandler* obj) {
        *(CXfaEventHandler**)a = obj;
        return a;
    }

    internal static unsafe CPdfAsyncTask* GetAsyncTask(AsyncTaskHandle* a) {
        return *(CPdfAsyncTask**)a;
    }

    internal static unsafe CPdfAsyncTask* ReadAsyncTask(AsyncTaskHandle* a) {
        return *(CPdfAsyncTask**)a;
    }

    internal static unsafe AsyncTaskHandle* ClearAsyncTask(AsyncTaskHandle* a) {
        *(void**)a = null;
        return a;
    }

    [SecuritySafeCritical]
    internal static unsafe PDF.Host GetHostTarget(ByteRange* a) {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)a));
        return (PDF.Host)handle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ByteRange* SetHostTarget(ByteRange* a, PDF.Host t) {
        // Replaces only the target of an existing handle. The slot must come from AllocHostHandle
        // and must not have been freed.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)a));
        handle.Target = t;
        return a;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeHostHandle(ByteRange* a) {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)a));
        handle.Free();
        *(void**)a = null;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe ByteRange* AllocHostHandle(ByteRange* a) {
        *(void**)a = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToPointer();
        return a;
    }

    internal static unsafe xfa.Xfa* GetXfaDocument(XfaDocumentHandle* a) {
        return *(xfa.Xfa**)a;
    }

    internal static unsafe xfa.Xfa* ReadXfaDocument(XfaDocumentHandle* a) {
        return *(xfa.Xfa**)a;
    }

    internal static unsafe XfaDocumentHandle* ClearXfaDocument(XfaDocumentHandle* a) {
        *(void**)a = null;
        return a;
    }

    internal static unsafe void ReleaseAcaBuffer(aca* a) {
        aca_Release(a);
    }

    internal static unsafe void ReleaseAcbBuffer(acb* a) {
        acb_Release(a);
    }

    internal static unsafe PdfDocumentHandle* SetDocument(PdfDocumentHandle* a, CPdfDocument* obj) {
        *(CPdfDocument**)a = obj;
        return a;
    }

    internal static unsafe FormFieldHandle* GetFormFieldHandleAt(FormFieldArray* a, ulong position) {
        // The stride is 8 bytes, the size of one pointer-sized entry, so position 5 is at byte
        // offset 40. There is no bounds check.
        return (FormFieldHandle*)(*(byte**)a + position * 8);
    }

    internal static unsafe FormFieldHandle* GetFormFieldHandleAtAlt(FormFieldArray* a, ulong position) {
        return (FormFieldHandle*)(*(byte**)a + position * 8);
    }

    internal static unsafe void delete(void* A_0, void* A_1, ak.__clr_placement_new_t A_2) {
    }

    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, ak.__clr_placement_new_t __unnamed002) {
        return _Where;
    }

    internal static uint PackBigEndianI(byte b0, byte b1, byte b2, byte b3) {
        return (((((uint)b0 << 8) | b1) << 8) | b2) << 8 | b3;
    }

    internal static unsafe void delete(void* A_0, void* A_1, af.__clr_placement_new_t A_2) {
    }

    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, af.__clr_placement_new_t __unnamed002) {
        return _Where;
    }

    internal static uint PackBigEndianJ(byte b0, byte b1, byte b2, byte b3) {
        return (((((uint)b0 << 8) | b1) << 8) | b2) << 8 | b3;
    }

    internal static unsafe void delete(void* A_0, void* A_1, ai.__clr_placement_new_t A_2) {
    }

    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, ai.__clr_placement_new_t __unnamed002) {
        return _Where;
    }

    internal static uint PackBigEndianK(byte b0, byte b1, byte b2, byte b3) {
        return (((((uint)b0 << 8) | b1) << 8) | b2) << 8 | b3;
    }

    internal static unsafe PathElementPointer* GetXpsGraphicsBase(CXpsGraphics* a) {
        return (PathElementPointer*)a;
    }

    internal static unsafe bool IsRectValid(RectPointer* a, ulong position) {
        // Checks the half-open range from position to position + 1, which covers exactly one rect.
        return RectPointer_IsRangeValid(a, position, position + 1);
    }

    [SecuritySafeCritical]
    internal static unsafe PDF.IXpsResources GetXpsResources(AttributeBlock* a) {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)a));
        return (PDF.IXpsResources)handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeXpsResourcesHandle(AttributeBlock* a) {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)a));
        handle.Free();
        *(void**)a = null;
    }

    internal static unsafe AttributeBlock* AllocXpsResourcesHandle(AttributeBlock* a, PDF.IXpsResources t) {
        *(void**)a = GCHandle.ToIntPtr(GCHandle.Alloc(t)).ToPointer();
        return a;
    }

    [SecuritySafeCritical]
    internal static unsafe XmlWriter GetXmlWriter(ArgumentCell* a) {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)a));
        return (XmlWriter)handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeXmlWriterHandle(ArgumentCell* a) {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)a));
        handle.Free();
        *(void**)a = null;
    }

    internal static unsafe ArgumentCell* AllocXmlWriterHandle(ArgumentCell* a, XmlWriter t) {
        *(void**)a = GCHandle.ToIntPtr(GCHandle.Alloc(t)).ToPointer();
        return a;
    }

    internal static unsafe CXpsGraphics.TGraphicsState* GetGraphicsStateAt(GraphicsStateArray* a, ulong position) {
        // Each graphics state takes 496 bytes, so position 2 starts at byte 992. The index is not
        // checked against the stack depth.
        return (CXpsGraphics.TGraphicsState*)(*(byte**)a + position * 496);
    }

    internal static unsafe CXpsGraphics.TGraphicsState* GetGraphicsStateAtAlt(GraphicsStateArray* a, ulong position) {
        return (CXpsGraphics.TGraphicsState*)(*(byte**)a + position * 496);
    }

    internal static unsafe void FreeGraphicsStateBuffer(GraphicsStateArray* a) {
        void* buffer = *(void**)a;
        if (buffer != null)
            free(buffer);
    }

    internal static unsafe CXpsGraphics.TPathElement* GetPathElementAt(PathElementPointer* a, ulong position) {
        // Path elements are 56 bytes apart, so position 4 is at byte 224. There is no bounds
        // check.
        return (CXpsGraphics.TPathElement*)(*(byte**)a + position * 56);
    }

    internal static unsafe void FreePathElementBuffer(PathElementPointer* a) {
        void* buffer = *(void**)a;
        if (buffer != null)
            free(buffer);
    }

    internal static unsafe CXpsGraphics.TGraphicsState* GetGraphicsStateAtB(GraphicsStateArray* a, ulong position) {
        return (CXpsGraphics.TGraphicsState*)(*(byte**)a + position * 496);
    }

    internal static unsafe CXpsGraphics.TGraphicsState* GetGraphicsStateAtC(GraphicsStateArray* a, ulong position) {
        return (CXpsGraphics.TGraphicsState*)(*(byte**)a + position * 496);
    }

    internal static unsafe CXpsGraphics.TPathElement* GetPathElementAtAlt(PathElementPointer* a, ulong position) {
        return (CXpsGraphics.TPathElement*)(*(byte**)a + position * 56);
    }

    internal static unsafe void delete(void* A_0, void* A_1, br.__clr_placement_new_t A_2) {
    }

    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, br.__clr_placement_new_t __unnamed002) {
        return _Where;
    }

    internal static unsafe int ReturnZeroWithParent(CPdfOperatorExecutor* a, int nStructParents) {
        return 0;
    }

    internal static unsafe int ReturnZero(CPdfOperatorExecutor* a) {
        return 0;
    }

    internal static unsafe void AbortParserA(CPdfOperatorExecutor* a, CPdfParser* parser) {
        // Stops the parser with code -999.
        CPdfParser_StopWithError(parser, -999);
    }

    internal static unsafe void AbortParserB(CPdfOperatorExecutor* a, CPdfParser* parser) {
        CPdfParser_StopWithError(parser, -999);
    }

    internal static unsafe void NoOpOperatorParser(CPdfOperatorExecutor* a, CPdfParser* parser) {
    }

    internal static unsafe void NoOpOperatorDecode(CPdfOperatorExecutor* a, bool* decode, bool* cacheEncodedData) {
    }

    internal static uint PackBigEndianL(byte b0, byte b1, byte b2, byte b3) {
        return (((((uint)b0 << 8) | b1) << 8) | b2) << 8 | b3;
    }

    internal static unsafe void ResetXpsGraphics(CXpsGraphics* a) {
        // Resets the path-element buffer at the start of the graphics object to zero.
        PathElementPointer_Resize((PathElementPointer*)a, 0);
    }

    internal static unsafe int ReturnZeroXps(CXpsOperatorExecutor* a, ObjectSlotPointer* operands) {
        return 0;
    }

    internal static unsafe int ReturnZeroXpsAlt(CXpsOperatorExecutor* a, ObjectSlotPointer* operands) {
        return 0;
    }

    internal static unsafe int ExecuteXpsOperator(CXpsOperatorExecutor* a, ObjectSlotPointer* operands) {
        // idk runs first for its side effects, and the result comes only from iec.
        idk(a, operands);
        return iec(a, operands);
    }
}
