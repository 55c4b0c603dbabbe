// Stand-in for the SDK's native core: functions and C runtime state that only the internal helpers of Module1*.cs reach;
// no public member calls them, so none of them works: each is a declaration that builds on nothing.
using System;

internal partial class Module1
{
    internal static unsafe CPdfLayoutRoot* lhb(CPdfLayoutElement* a0) => throw new NotSupportedException();
    internal static unsafe CPdfLock* gse() => throw new NotSupportedException();
    internal static unsafe bool gza(CPdfMatrix* a0, CPdfMatrix* a1) => throw new NotSupportedException();
    internal static unsafe bool hzm(RectPointer* a0, ulong a1, ulong a2) => throw new NotSupportedException();
    internal static unsafe bool iiv() => throw new NotSupportedException();
    internal static unsafe bool iiw() => throw new NotSupportedException();
    internal static unsafe int CompareCaseSensitive(ScriptHandle* a0, ScriptHandle* a1) => throw new NotSupportedException();
    internal static unsafe int CompareCaseSensitive(TextHandle* a0, TextHandle* a1) => throw new NotSupportedException();
    internal static unsafe int goy(CPdfImageLayout* a0, TPdfPixelFormat a1, TPdfBitmap* a2) => throw new NotSupportedException();
    internal static unsafe int gtz(CPdfDocumentEnvironment* a0, CPdfFile* a1, ulong a2, bool a3, CPdfDocument** a4) => throw new NotSupportedException();
    internal static unsafe int gug(ScriptHandle* a0, int a1, CPdfFile** a2) => throw new NotSupportedException();
    internal static unsafe int hiq(tesseract.TessBaseAPI* a0, sbyte* a1, sbyte* a2, tesseract.OcrEngineMode a3, sbyte** a4, int a5, void* a6, void* a7, bool a8) => throw new NotSupportedException();
    internal static unsafe int iec(CXpsOperatorExecutor* a0, ObjectSlotPointer* a1) => throw new NotSupportedException();
    internal static unsafe int itt(CPdfFormField* a0, int a1) => throw new NotSupportedException();
    internal static unsafe int jam(CPdfVariableTextBlock* a0, ulong a1, ulong a2, ScriptHandle* a3, long a4, bool a5) => throw new NotSupportedException();
    internal static unsafe int jan(CPdfXObjectLayout* a0, CPdfObjectIdentifier* a1) => throw new NotSupportedException();
    internal static unsafe int jek(CPdfInkAnnotation* a0, bool a1, CPdfGraphics* a2, msdraw.IncrementalIterationHandle* a3, uint* a4) => throw new NotSupportedException();
    internal static unsafe int lhc(CPdfLayoutRoot* a0, CPdfRichTextStyle* a1, CPdfVariableTextBlock** a2) => throw new NotSupportedException();
    internal static unsafe long gmc(long a0) => throw new NotSupportedException();
    internal static unsafe long gnt(long a0) => throw new NotSupportedException();
    internal static unsafe mc* lhd(mc* a0) => throw new NotSupportedException();
    internal static unsafe ulong jal(CPdfVariableTextBlock* a0) => throw new NotSupportedException();
    internal static unsafe void _app_exit_callback() => throw new NotSupportedException();
    internal static unsafe void _exit_callback() => throw new NotSupportedException();
    internal static unsafe void fse(StringBufferHandle* a0) => throw new NotSupportedException();
    internal static unsafe void fuq(CPdfRichTextStyle* a0) => throw new NotSupportedException();
    internal static unsafe void fvs(AnnotationHandle* a0) => throw new NotSupportedException();
    internal static unsafe void fvx(FormFieldHandle* a0) => throw new NotSupportedException();
    internal static unsafe void fxf(AsciiStringBufferHandle* a0) => throw new NotSupportedException();
    internal static unsafe void fxu(HandleWrapper* a0) => throw new NotSupportedException();
    internal static unsafe void gbv(EventHandle* a0) => throw new NotSupportedException();
    internal static unsafe void gff(SignatureHandle* a0) => throw new NotSupportedException();
    internal static unsafe void ghp(JsValueHandle* a0) => throw new NotSupportedException();
    internal static unsafe void gke(ArgumentListHandle* a0) => throw new NotSupportedException();
    internal static unsafe void gki(SxHandle* a0) => throw new NotSupportedException();
    internal static unsafe void gmb(TreeHandle* a0) => throw new NotSupportedException();
    internal static unsafe void grb(uk* a0) => throw new NotSupportedException();
    internal static unsafe void gsh(CPdfLock* a0) => throw new NotSupportedException();
    internal static unsafe void gxm(mm* a0) => throw new NotSupportedException();
    internal static unsafe void gys(gd* a0) => throw new NotSupportedException();
    internal static unsafe void hhu(fz* a0) => throw new NotSupportedException();
    internal static unsafe void hhx(fi* a0) => throw new NotSupportedException();
    internal static unsafe void hog(lp* a0) => throw new NotSupportedException();
    internal static unsafe void hou(li* a0) => throw new NotSupportedException();
    internal static unsafe void hov(lj* a0) => throw new NotSupportedException();
    internal static unsafe void hpf(nq* a0) => throw new NotSupportedException();
    internal static unsafe void hpp(xfa.ObjectMap* a0) => throw new NotSupportedException();
    internal static unsafe void hvs(aca* a0) => throw new NotSupportedException();
    internal static unsafe void hvv(acb* a0) => throw new NotSupportedException();
    internal static unsafe void hzz(PathElementPointer* a0, int a1) => throw new NotSupportedException();
    internal static unsafe void icc(CXpsOperatorExecutor* a0) => throw new NotSupportedException();
    internal static unsafe void idk(CXpsOperatorExecutor* a0, ObjectSlotPointer* a1) => throw new NotSupportedException();
    internal static unsafe void iiz() => throw new NotSupportedException();
    internal static unsafe void ijn(LanguageSupport* a0) => throw new NotSupportedException();
    internal static unsafe void ijq() => throw new NotSupportedException();
    internal static unsafe void ikc(object a0) => throw new NotSupportedException();
    internal static unsafe void ike() => throw new NotSupportedException();
    internal static unsafe void ils(CPdfDestination* a0) => throw new NotSupportedException();
    internal static unsafe void ily(CPdfActionSequence* a0) => throw new NotSupportedException();
    internal static unsafe void itw(CPdfParser* a0, int a1) => throw new NotSupportedException();
    internal static unsafe void ivc(CPdfRefObjectBase* a0) => throw new NotSupportedException();
    internal static unsafe void jdj(CPdfOperatorExecutor* a0) => throw new NotSupportedException();
    internal static unsafe void jdm(CPdfIndirectObjectWithData* a0) => throw new NotSupportedException();
    internal static unsafe void jfb(tesseract.LTRResultIterator* a0) => throw new NotSupportedException();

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
    internal static bool fky;
    internal static bool fla;
    internal static bool fld;
    internal static bool flg;
    internal static int flb;
    internal static uint __scrt_native_dllmain_reason;
    internal static __scrt_native_startup_state __scrt_current_native_startup_state;
    internal static unsafe delegate*<void>* fnd;
    internal static unsafe delegate*<void>* fnh;
    internal static ulong fne;
    internal static object ikd() => throw new NotSupportedException();
    internal static unsafe void __ExceptionPtrDestroy(void* a0) => throw new NotSupportedException();
    internal static unsafe void __ehvec_dtor(void* a0, ulong a1, ulong a2, delegate*<void*, void> a3) => throw new NotSupportedException();
}
