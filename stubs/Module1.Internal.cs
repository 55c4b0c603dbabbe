// Stand-in for the SDK's native core: functions and C runtime state that only the internal helpers of Module1*.cs reach;
// no public member calls them, so none of them works: each is a declaration that builds on nothing.
using System;

internal partial class Module1
{
    internal static unsafe CPdfLayoutRoot* CPdfLayoutElement_AsLayoutRoot(CPdfLayoutElement* a0) => throw new NotSupportedException();
    internal static unsafe CPdfLock* CPdfLock_Create() => throw new NotSupportedException();
    internal static unsafe bool CPdfMatrix_IsEqual(CPdfMatrix* a0, CPdfMatrix* a1) => throw new NotSupportedException();
    internal static unsafe bool RectPointer_IsRangeValid(RectPointer* a0, ulong a1, ulong a2) => throw new NotSupportedException();
    internal static unsafe bool HasPerProcessInitializers() => throw new NotSupportedException();
    internal static unsafe bool HasNativeInitializers() => throw new NotSupportedException();
    internal static unsafe int CompareCaseSensitive(ScriptHandle* a0, ScriptHandle* a1) => throw new NotSupportedException();
    internal static unsafe int CompareCaseSensitive(TextHandle* a0, TextHandle* a1) => throw new NotSupportedException();
    internal static unsafe int CPdfImageLayout_BindBitmap(CPdfImageLayout* a0, TPdfPixelFormat a1, TPdfBitmap* a2) => throw new NotSupportedException();
    internal static unsafe int CPdfDocumentEnvironment_OpenFileDocument(CPdfDocumentEnvironment* a0, CPdfFile* a1, ulong a2, bool a3, CPdfDocument** a4) => throw new NotSupportedException();
    internal static unsafe int CPdfFile_Open(ScriptHandle* a0, int a1, CPdfFile** a2) => throw new NotSupportedException();
    internal static unsafe int TessBaseAPI_Init(tesseract.TessBaseAPI* a0, sbyte* a1, sbyte* a2, tesseract.OcrEngineMode a3, sbyte** a4, int a5, void* a6, void* a7, bool a8) => throw new NotSupportedException();
    internal static unsafe int iec(CXpsOperatorExecutor* a0, ObjectSlotPointer* a1) => throw new NotSupportedException();
    internal static unsafe int CPdfFormField_GetMaskedFlags(CPdfFormField* a0, int a1) => throw new NotSupportedException();
    internal static unsafe int CPdfVariableTextBlock_ReplaceText(CPdfVariableTextBlock* a0, ulong a1, ulong a2, ScriptHandle* a3, long a4, bool a5) => throw new NotSupportedException();
    internal static unsafe int CPdfXObjectLayout_BindXObject(CPdfXObjectLayout* a0, CPdfObjectIdentifier* a1) => throw new NotSupportedException();
    internal static unsafe int CPdfInkAnnotation_Render(CPdfInkAnnotation* a0, bool a1, CPdfGraphics* a2, msdraw.IncrementalIterationHandle* a3, uint* a4) => throw new NotSupportedException();
    internal static unsafe int CPdfLayoutRoot_GetTextBlock(CPdfLayoutRoot* a0, CPdfRichTextStyle* a1, CPdfVariableTextBlock** a2) => throw new NotSupportedException();
    internal static unsafe long GetNextTreeNode(long a0) => throw new NotSupportedException();
    internal static unsafe long GetNextHandleWrapperNode(long a0) => throw new NotSupportedException();
    internal static unsafe mc* lhd(mc* a0) => throw new NotSupportedException();
    internal static unsafe ulong CPdfVariableTextBlock_GetLength(CPdfVariableTextBlock* a0) => throw new NotSupportedException();
    internal static unsafe void _app_exit_callback() => throw new NotSupportedException();
    internal static unsafe void _exit_callback() => throw new NotSupportedException();
    internal static unsafe void StringBufferHandle_Release(StringBufferHandle* a0) => throw new NotSupportedException();
    internal static unsafe void CPdfRichTextStyle_Destruct(CPdfRichTextStyle* a0) => throw new NotSupportedException();
    internal static unsafe void AnnotationHandle_Release(AnnotationHandle* a0) => throw new NotSupportedException();
    internal static unsafe void FormFieldHandle_Release(FormFieldHandle* a0) => throw new NotSupportedException();
    internal static unsafe void AsciiStringBufferHandle_Release(AsciiStringBufferHandle* a0) => throw new NotSupportedException();
    internal static unsafe void HandleWrapper_Release(HandleWrapper* a0) => throw new NotSupportedException();
    internal static unsafe void EventHandle_Release(EventHandle* a0) => throw new NotSupportedException();
    internal static unsafe void SignatureHandle_Release(SignatureHandle* a0) => throw new NotSupportedException();
    internal static unsafe void JsValueHandle_Release(JsValueHandle* a0) => throw new NotSupportedException();
    internal static unsafe void ArgumentListHandle_Release(ArgumentListHandle* a0) => throw new NotSupportedException();
    internal static unsafe void SxHandle_Release(SxHandle* a0) => throw new NotSupportedException();
    internal static unsafe void TreeHandle_Release(TreeHandle* a0) => throw new NotSupportedException();
    internal static unsafe void uk_Release(uk* a0) => throw new NotSupportedException();
    internal static unsafe void CPdfLock_Destruct(CPdfLock* a0) => throw new NotSupportedException();
    internal static unsafe void PdfDocumentHandle_Release(PdfDocumentHandle* a0) => throw new NotSupportedException();
    internal static unsafe void FilterHandle_Release(FilterHandle* a0) => throw new NotSupportedException();
    internal static unsafe void TreeBase_Release(TreeBase* a0) => throw new NotSupportedException();
    internal static unsafe void fi_Release(fi* a0) => throw new NotSupportedException();
    internal static unsafe void lp_Release(lp* a0) => throw new NotSupportedException();
    internal static unsafe void li_Release(li* a0) => throw new NotSupportedException();
    internal static unsafe void lj_Release(lj* a0) => throw new NotSupportedException();
    internal static unsafe void nq_Release(nq* a0) => throw new NotSupportedException();
    internal static unsafe void XfaObjectMap_Destruct(xfa.ObjectMap* a0) => throw new NotSupportedException();
    internal static unsafe void aca_Release(aca* a0) => throw new NotSupportedException();
    internal static unsafe void acb_Release(acb* a0) => throw new NotSupportedException();
    internal static unsafe void PathElementPointer_Resize(PathElementPointer* a0, int a1) => throw new NotSupportedException();
    internal static unsafe void icc(CXpsOperatorExecutor* a0) => throw new NotSupportedException();
    internal static unsafe void idk(CXpsOperatorExecutor* a0, ObjectSlotPointer* a1) => throw new NotSupportedException();
    internal static unsafe void InitializeDefaultDomain() => throw new NotSupportedException();
    internal static unsafe void LanguageSupport_InitializeModule(LanguageSupport* a0) => throw new NotSupportedException();
    internal static unsafe void UninitializeDefaultDomain() => throw new NotSupportedException();
    internal static unsafe void SetManagedHandleTarget(object a0) => throw new NotSupportedException();
    internal static unsafe void FreeManagedHandle() => throw new NotSupportedException();
    internal static unsafe void CPdfDestination_Destruct(CPdfDestination* a0) => throw new NotSupportedException();
    internal static unsafe void CPdfActionSequence_Destruct(CPdfActionSequence* a0) => throw new NotSupportedException();
    internal static unsafe void CPdfParser_StopWithError(CPdfParser* a0, int a1) => throw new NotSupportedException();
    internal static unsafe void CPdfRefObjectBase_Destruct(CPdfRefObjectBase* a0) => throw new NotSupportedException();
    internal static unsafe void CPdfOperatorExecutor_Destruct(CPdfOperatorExecutor* a0) => throw new NotSupportedException();
    internal static unsafe void CPdfIndirectObjectWithData_Destruct(CPdfIndirectObjectWithData* a0) => throw new NotSupportedException();
    internal static unsafe void LTRResultIterator_Destruct(tesseract.LTRResultIterator* a0) => throw new NotSupportedException();

}

internal enum __scrt_native_startup_state { uninitialized, initializing, initialized }

internal static class ModuleUninitializer
{
    internal sealed class Handlers
    {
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
    internal static unsafe void __ExceptionPtrDestroy(void* a0) => throw new NotSupportedException();
    internal static unsafe void __ehvec_dtor(void* a0, ulong a1, ulong a2, delegate*<void*, void> a3) => throw new NotSupportedException();
}
