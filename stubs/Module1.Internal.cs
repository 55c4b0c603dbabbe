// Stand-in for the SDK's native core: functions and C runtime state that only the internal helpers of Module1*.cs reach;
// no public member calls them, so none of them works: each is a declaration that builds on nothing.
using System;

internal partial class Module1
{
    internal static unsafe CPdfLayoutRoot* CPdfLayoutElement_AsLayoutRoot(CPdfLayoutElement* element) => throw new NotSupportedException();
    internal static unsafe CPdfLock* CPdfLock_Create() => throw new NotSupportedException();
    internal static unsafe bool CPdfMatrix_IsEqual(CPdfMatrix* matrix, CPdfMatrix* other) => throw new NotSupportedException();
    internal static unsafe bool RectPointer_IsRangeValid(RectPointer* rects, ulong start, ulong end) => throw new NotSupportedException();
    internal static unsafe bool HasPerProcessInitializers() => throw new NotSupportedException();
    internal static unsafe bool HasNativeInitializers() => throw new NotSupportedException();
    internal static unsafe int CompareCaseSensitive(ScriptHandle* first, ScriptHandle* second) => throw new NotSupportedException();
    internal static unsafe int CompareCaseSensitive(TextHandle* first, TextHandle* second) => throw new NotSupportedException();
    internal static unsafe int CPdfImageLayout_BindBitmap(CPdfImageLayout* layout, TPdfPixelFormat pixelFormat, TPdfBitmap* bitmap) => throw new NotSupportedException();
    internal static unsafe int CPdfDocumentEnvironment_OpenFileDocument(CPdfDocumentEnvironment* environment, CPdfFile* file, ulong reserved, bool openFlag, CPdfDocument** result) => throw new NotSupportedException();
    internal static unsafe int CPdfFile_Open(ScriptHandle* path, int mode, CPdfFile** result) => throw new NotSupportedException();
    internal static unsafe int TessBaseAPI_Init(tesseract.TessBaseAPI* api, sbyte* datapath, sbyte* language, tesseract.OcrEngineMode mode, sbyte** configs, int configsSize, void* varsVec, void* varsValues, bool setOnlyNonDebugParams) => throw new NotSupportedException();
    internal static unsafe int iec(CXpsOperatorExecutor* executor, ObjectSlotPointer* operands) => throw new NotSupportedException();
    internal static unsafe int CPdfFormField_GetMaskedFlags(CPdfFormField* field, int mask) => throw new NotSupportedException();
    internal static unsafe int CPdfVariableTextBlock_ReplaceText(CPdfVariableTextBlock* block, ulong start, ulong end, ScriptHandle* text, long reserved, bool useSoftBreaks) => throw new NotSupportedException();
    internal static unsafe int CPdfXObjectLayout_BindXObject(CPdfXObjectLayout* layout, CPdfObjectIdentifier* id) => throw new NotSupportedException();
    internal static unsafe int CPdfInkAnnotation_Render(CPdfInkAnnotation* annotation, bool print, CPdfGraphics* graphics, msdraw.IncrementalIterationHandle* incrementalHandle, uint* color) => throw new NotSupportedException();
    internal static unsafe int CPdfLayoutRoot_GetTextBlock(CPdfLayoutRoot* root, CPdfRichTextStyle* style, CPdfVariableTextBlock** result) => throw new NotSupportedException();
    internal static unsafe long GetNextTreeNode(long node) => throw new NotSupportedException();
    internal static unsafe long GetNextHandleWrapperNode(long node) => throw new NotSupportedException();
    internal static unsafe mc* lhd(mc* contentLayout) => throw new NotSupportedException();
    internal static unsafe ulong CPdfVariableTextBlock_GetLength(CPdfVariableTextBlock* block) => throw new NotSupportedException();
    internal static unsafe void _app_exit_callback() => throw new NotSupportedException();
    internal static unsafe void _exit_callback() => throw new NotSupportedException();
    internal static unsafe void StringBufferHandle_Release(StringBufferHandle* buffer) => throw new NotSupportedException();
    internal static unsafe void CPdfRichTextStyle_Destruct(CPdfRichTextStyle* style) => throw new NotSupportedException();
    internal static unsafe void AnnotationHandle_Release(AnnotationHandle* handle) => throw new NotSupportedException();
    internal static unsafe void FormFieldHandle_Release(FormFieldHandle* handle) => throw new NotSupportedException();
    internal static unsafe void AsciiStringBufferHandle_Release(AsciiStringBufferHandle* buffer) => throw new NotSupportedException();
    internal static unsafe void HandleWrapper_Release(HandleWrapper* wrapper) => throw new NotSupportedException();
    internal static unsafe void EventHandle_Release(EventHandle* handle) => throw new NotSupportedException();
    internal static unsafe void SignatureHandle_Release(SignatureHandle* handle) => throw new NotSupportedException();
    internal static unsafe void JsValueHandle_Release(JsValueHandle* handle) => throw new NotSupportedException();
    internal static unsafe void ArgumentListHandle_Release(ArgumentListHandle* handle) => throw new NotSupportedException();
    internal static unsafe void SxHandle_Release(SxHandle* handle) => throw new NotSupportedException();
    internal static unsafe void TreeHandle_Release(TreeHandle* tree) => throw new NotSupportedException();
    internal static unsafe void uk_Release(uk* buffer) => throw new NotSupportedException();
    internal static unsafe void CPdfLock_Destruct(CPdfLock* syncLock) => throw new NotSupportedException();
    internal static unsafe void PdfDocumentHandle_Release(PdfDocumentHandle* handle) => throw new NotSupportedException();
    internal static unsafe void FilterHandle_Release(FilterHandle* handle) => throw new NotSupportedException();
    internal static unsafe void TreeBase_Release(TreeBase* tree) => throw new NotSupportedException();
    internal static unsafe void fi_Release(fi* handle) => throw new NotSupportedException();
    internal static unsafe void lp_Release(lp* node) => throw new NotSupportedException();
    internal static unsafe void li_Release(li* buffer) => throw new NotSupportedException();
    internal static unsafe void lj_Release(lj* buffer) => throw new NotSupportedException();
    internal static unsafe void nq_Release(nq* node) => throw new NotSupportedException();
    internal static unsafe void XfaObjectMap_Destruct(xfa.ObjectMap* map) => throw new NotSupportedException();
    internal static unsafe void aca_Release(aca* buffer) => throw new NotSupportedException();
    internal static unsafe void acb_Release(acb* buffer) => throw new NotSupportedException();
    internal static unsafe void PathElementPointer_Resize(PathElementPointer* elements, int count) => throw new NotSupportedException();
    internal static unsafe void icc(CXpsOperatorExecutor* executor) => throw new NotSupportedException();
    internal static unsafe void idk(CXpsOperatorExecutor* executor, ObjectSlotPointer* operands) => throw new NotSupportedException();
    internal static unsafe void InitializeDefaultDomain() => throw new NotSupportedException();
    internal static unsafe void LanguageSupport_InitializeModule(LanguageSupport* support) => throw new NotSupportedException();
    internal static unsafe void UninitializeDefaultDomain() => throw new NotSupportedException();
    internal static unsafe void SetManagedHandleTarget(object target) => throw new NotSupportedException();
    internal static unsafe void FreeManagedHandle() => throw new NotSupportedException();
    internal static unsafe void CPdfDestination_Destruct(CPdfDestination* destination) => throw new NotSupportedException();
    internal static unsafe void CPdfActionSequence_Destruct(CPdfActionSequence* sequence) => throw new NotSupportedException();
    internal static unsafe void CPdfParser_StopWithError(CPdfParser* parser, int error) => throw new NotSupportedException();
    internal static unsafe void CPdfRefObjectBase_Destruct(CPdfRefObjectBase* refObject) => throw new NotSupportedException();
    internal static unsafe void CPdfOperatorExecutor_Destruct(CPdfOperatorExecutor* executor) => throw new NotSupportedException();
    internal static unsafe void CPdfIndirectObjectWithData_Destruct(CPdfIndirectObjectWithData* indirectObject) => throw new NotSupportedException();
    internal static unsafe void LTRResultIterator_Destruct(tesseract.LTRResultIterator* iterator) => throw new NotSupportedException();

}

internal enum __scrt_native_startup_state { uninitialized, initializing, initialized }

internal static class ModuleUninitializer
{
    internal sealed class Handlers
    {
        /// <summary>
        /// Throws NotSupportedException in this stub, whereas the C++/CLI runtime's
        /// ModuleUninitializer.AddHandler records the handler so that it runs when the domain
        /// unloads or the process exits.
        /// </summary>
        public void AddHandler(EventHandler handler) => throw new NotSupportedException();
    }

    internal static readonly Handlers _ModuleUninitializer = new Handlers();
}

internal partial class Module1
{
    internal static bool DefaultDomainEntered;
    internal static bool PerProcessInitialized;
    internal static bool NativeInitializedFromCctor;
    internal static bool NativeInitialized;
    internal static int LoadedDomainCount;
    internal static uint __scrt_native_dllmain_reason;
    internal static __scrt_native_startup_state __scrt_current_native_startup_state;
    internal static unsafe delegate*<void>* __onexitbegin_m;
    internal static unsafe delegate*<void>* __onexitend_m;
    internal static ulong __exit_list_size;
    internal static object GetManagedHandleTarget() => throw new NotSupportedException();
    internal static unsafe void __ExceptionPtrDestroy(void* exceptionPtr) => throw new NotSupportedException();
    internal static unsafe void __ehvec_dtor(void* array, ulong size, ulong count, delegate*<void*, void> destructor) => throw new NotSupportedException();
}
