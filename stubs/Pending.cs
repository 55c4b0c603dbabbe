// Stand-in for the SDK's native core: native functions that public members reach and that no issue has
// made work yet, grouped by the issue that makes them work.
using System;

// Pages, page labels, rotation, saving, undo state; Dictionary and Array
internal partial class Module1
{
    internal static unsafe CPdfArray* itx() => throw new NotSupportedException();
    internal static unsafe CPdfDictionary* iuc() => throw new NotSupportedException();
    internal static unsafe int fyc(CPdfArray* a0, double a1) => -989;
    internal static unsafe int fyc(CPdfArray* a0, int a1) => -989;
    internal static unsafe int fyc(CPdfArray* a0, sbyte* a1) => -989;
    internal static unsafe int fyc(CPdfArray* a0, uint a1, uint a2) => -989;
    internal static unsafe int ipo(CPdfPage* a0, int a1) => -989;
    internal static unsafe int ity(CPdfArray* a0) => -989;
    internal static unsafe int iua(CPdfDictionary* a0, sbyte* a1, CPdfObject* a2) => -989;
    internal static unsafe int iua(CPdfDictionary* a0, sbyte* a1, double a2) => -989;
    internal static unsafe int iua(CPdfDictionary* a0, sbyte* a1, int a2) => -989;
    internal static unsafe int iua(CPdfDictionary* a0, sbyte* a1, sbyte* a2) => -989;
    internal static unsafe int iua(CPdfDictionary* a0, sbyte* a1, uint a2, uint a3) => -989;
    internal static unsafe uint iub(CPdfDictionary* a0) => throw new NotSupportedException();
}
internal static partial class NativeMethods
{
    internal static unsafe CPdfPageLabels.TStyle _PageLabelStyle(CPdfDocument* a0, uint a1) => throw new NotSupportedException();
    internal static unsafe bool _PdfCanRedo(CPdfDocumentBase* a0) => throw new NotSupportedException();
    internal static unsafe bool _PdfCanUndo(CPdfDocumentBase* a0) => throw new NotSupportedException();
    internal static unsafe bool _PdfIsModified(CPdfDocumentBase* a0) => throw new NotSupportedException();
    internal static unsafe int _CurrentStateId(CPdfDocumentBase* a0) => -989;
    internal static unsafe int _OnSaveSucceeded(CPdfDocumentBase* a0) => -989;
    internal static unsafe int _PageLabelExtendPreceding(CPdfDocument* a0, uint a1, uint a2) => -989;
    internal static unsafe int _PdfDeletePages(CPdfDocument* a0, ulong a1, ulong a2) => -989;
    internal static unsafe int _RestoreLastStableState(CPdfDocumentBase* a0) => -989;
    internal static unsafe int _SetDocumentRotation(CPdfDocument* a0, int a1) => -989;
    internal static unsafe void _DisableModifications(CPdfDocumentBase* a0) => throw new NotSupportedException();
    internal static unsafe void _EnableModifications(CPdfDocumentBase* a0) => throw new NotSupportedException();
}

// Passwords, permissions, signatures
internal partial class Module1
{
    internal static unsafe ulong ivx(CPdfSignature* a0) => throw new NotSupportedException();
}
internal static partial class NativeMethods
{
    internal static unsafe bool _HasAnyIdsMarkedAsQuickSign(CPdfDocumentBase* a0) => throw new NotSupportedException();
    internal static unsafe bool _IsSigned(CPdfDocument* a0) => throw new NotSupportedException();
    internal static unsafe bool _IsTagged(CPdfDocument* a0) => throw new NotSupportedException();
    internal static unsafe bool _PdfIsReadOnly(CPdfDocumentBase* a0) => throw new NotSupportedException();
    internal static unsafe bool _PdfRequiresPassword(CPdfDocumentBase* a0) => throw new NotSupportedException();
    internal static unsafe char* _PdfDocumentPassword(CPdfDocumentBase* a0) => throw new NotSupportedException();
    internal static unsafe long _PdfGetFullAccessPermissions(CPdfDocument* a0) => throw new NotSupportedException();
    internal static unsafe ulong _PdfGetPermissions(CPdfDocument* a0) => throw new NotSupportedException();
}

// JavaScript, posted events, interactive state
/// <summary>
/// Runs the JavaScript of a document with Jint.
/// </summary>
internal static partial class ScriptEngine
{
    /// <summary>
    /// Runs the script with the document as this; event.value starts as eventValue and its final value is
    /// handed back in it.
    /// </summary>
    internal static int Run(NativeDocument document, string script, ref object eventValue) => -989;
}
internal static partial class NativeMethods
{
    internal static unsafe bool _CanSaveWritableForm(CPdfDocument* a0) => throw new NotSupportedException();
    internal static unsafe bool _InteractiveFeaturesEnabled(CPdfDocument* a0) => throw new NotSupportedException();
    internal static unsafe bool _IsEventQueueEmpty(CPdfDocument* a0) => throw new NotSupportedException();
    internal static unsafe bool _IsProcessingScript(CPdfDocument* a0) => throw new NotSupportedException();
    internal static unsafe int _Post(CPdfDocument* a0, CPdfEvent* a1) => -989;
    internal static unsafe void _DisableInteractiveFeatures(CPdfDocument* a0) => throw new NotSupportedException();
    internal static unsafe void _EnableInteractiveFeatures(CPdfDocument* a0) => throw new NotSupportedException();
    internal static unsafe void _PauseScripts(CPdfDocument* a0) => throw new NotSupportedException();
    internal static unsafe void _ResumeScripts(CPdfDocument* a0) => throw new NotSupportedException();
}

// Outline, actions, action sequences
/// <summary>
/// The one action executor of the stand-in: outline items, links and widgets run their actions through it.
/// </summary>
internal static partial class ActionExecutor
{
    /// <summary>
    /// Runs the action dictionary, then its /Next chain, in the document.
    /// </summary>
    internal static int Run(NativeDocument document, PdfSharp.Pdf.PdfDictionary action) => -989;
}
internal partial class Module1
{
    internal static unsafe int CPdfActionSequence_AddAction(CPdfActionSequence* a0, CPdfAction* a1, bool a2) => -989;
    internal static unsafe int CPdfActionSequence_InsertAction(CPdfActionSequence* a0, ulong a1, CPdfAction* a2) => -989;
    internal static unsafe int iyo(CPdfOutline* a0) => -989;
    internal static unsafe int iyp(CPdfOutline* a0, CPdfOutlineContainer* a1, ulong a2) => -989;
    internal static unsafe int iyq(CPdfOutline* a0) => -989;
    internal static unsafe int iyr(CPdfOutline* a0, CPdfOutlineItem* a1) => -989;
    internal static unsafe int iys(CPdfOutlineItem* a0) => -989;
    internal static unsafe int iyt(CPdfOutlineItem* a0, uint a1) => -989;
    internal static unsafe int iyu(CPdfOutlineItem* a0, bool a1) => -989;
    internal static unsafe int iyv(CPdfOutlineItem* a0, bool a1) => -989;
    internal static unsafe int iyw(CPdfOutlineItem* a0, CPdfAction* a1) => -989;
    internal static unsafe void CPdfActionSequence_RemoveAction(CPdfActionSequence* a0, ulong a1) => throw new NotSupportedException();
    internal static unsafe void CPdfActionSequence_Reset(CPdfActionSequence* a0) => throw new NotSupportedException();
}

// Annotations, file specifications, focus

// Forms, form fields, rich text styles
internal partial class Module1
{
    internal static unsafe CPdfRichTextStyle* CPdfRichTextStyle_Construct(CPdfRichTextStyle* a0) => throw new NotSupportedException();
    internal static unsafe bool CPdfForm_GetIsEmpty(CPdfForm* a0) => throw new NotSupportedException();
    internal static unsafe int CPdfFormField_AutoCalculate(CPdfFormField* a0) => -989;
    internal static unsafe int CPdfFormField_GetTextAlignment(CPdfFormField* a0) => -989;
    internal static unsafe int CPdfFormField_IsFlag(CPdfFormField* a0, int a1) => -989;
    internal static unsafe int CPdfFormField_SetFlag(CPdfFormField* a0, int a1, int a2) => -989;
    internal static unsafe int CPdfFormField_SetTextAlignment(CPdfFormField* a0, int a1) => -989;
    internal static unsafe int CPdfForm_Lock(CPdfForm* a0) => -989;
    internal static unsafe int CPdfForm_RemoveField(CPdfForm* a0, CPdfFormField* a1) => -989;
    internal static unsafe int CPdfRichTextStyle_CopyFrom(CPdfRichTextStyle* a0, CPdfRichTextStyle* a1, bool a2) => -989;
    internal static unsafe int CPdfRichTextStyle_MergeWith(CPdfRichTextStyle* a0, CPdfRichTextStyle* a1) => -989;
    internal static unsafe int CPdfRichTextStyle_SetBaselineOffset(CPdfRichTextStyle* a0, double a1, CPdfRichTextStyle.Unit a2) => -989;
    internal static unsafe int CPdfRichTextStyle_SetFontHorizontalScaleXfa(CPdfRichTextStyle* a0, double a1, CPdfRichTextStyle.Unit a2) => -989;
    internal static unsafe int CPdfRichTextStyle_SetFontSize(CPdfRichTextStyle* a0, double a1, CPdfRichTextStyle.Unit a2) => -989;
    internal static unsafe int CPdfRichTextStyle_SetFontStretch(CPdfRichTextStyle* a0, double a1, CPdfRichTextStyle.Unit a2) => -989;
    internal static unsafe int CPdfRichTextStyle_SetLetterSpacing(CPdfRichTextStyle* a0, double a1, CPdfRichTextStyle.Unit a2) => -989;
    internal static unsafe int CPdfRichTextStyle_SetLineHeight_(CPdfRichTextStyle* a0, double a1, CPdfRichTextStyle.Unit a2) => -989;
    internal static unsafe int CPdfRichTextStyle_SetMarginBottom(CPdfRichTextStyle* a0, double a1, CPdfRichTextStyle.Unit a2) => -989;
    internal static unsafe int CPdfRichTextStyle_SetMarginLeft(CPdfRichTextStyle* a0, double a1, CPdfRichTextStyle.Unit a2) => -989;
    internal static unsafe int CPdfRichTextStyle_SetMarginRight(CPdfRichTextStyle* a0, double a1, CPdfRichTextStyle.Unit a2) => -989;
    internal static unsafe int CPdfRichTextStyle_SetMarginTop(CPdfRichTextStyle* a0, double a1, CPdfRichTextStyle.Unit a2) => -989;
    internal static unsafe int CPdfRichTextStyle_SetTextAlign(CPdfRichTextStyle* a0, CPdfRichTextStyle.TAlign a1) => -989;
    internal static unsafe int CPdfTextFormField_GetMaxLenght(CPdfTextFormField* a0) => -989;
    internal static unsafe void CPdfFormField_SetStyle(CPdfFormField* a0, CPdfRichTextStyle* a1) => throw new NotSupportedException();
    internal static unsafe void CPdfRichTextStyle_Reset(CPdfRichTextStyle* a0) => throw new NotSupportedException();
    internal static unsafe void CPdfRichTextStyle_SetFontStyleItalic(CPdfRichTextStyle* a0, bool a1) => throw new NotSupportedException();
    internal static unsafe void CPdfTextFormField_SetMaxLenght(CPdfTextFormField* a0, int a1) => throw new NotSupportedException();
}
internal static partial class NativeMethods
{
    internal static unsafe CPdfForm* _PdfForm(CPdfDocument* a0) => throw new NotSupportedException();
}

// Widget annotations
internal partial class Module1
{
    internal static unsafe bool fvd(CPdfWidgetAnnotation* a0) => throw new NotSupportedException();
    internal static unsafe bool fve(CPdfWidgetAnnotation* a0) => throw new NotSupportedException();
    internal static unsafe bool imv(CPdfWidgetAnnotation* a0) => throw new NotSupportedException();
    internal static unsafe bool ind(CPdfWidgetAnnotation* a0, ulong a1) => throw new NotSupportedException();
    internal static unsafe double ipz(CPdfPage* a0, CPdfWidgetAnnotation* a1) => throw new NotSupportedException();
    internal static unsafe double iro(CPdfWidgetAnnotation* a0) => throw new NotSupportedException();
    internal static unsafe double irp(CPdfWidgetAnnotation* a0) => throw new NotSupportedException();
    internal static unsafe int ima(CPdfWidgetAnnotation* a0, bool a1) => -989;
    internal static unsafe int imt(CPdfWidgetAnnotation* a0, CPdfRichTextStyle* a1) => -989;
    internal static unsafe int imu(CPdfWidgetAnnotation* a0, CPdfRichTextStyle* a1) => -989;
    internal static unsafe int imw(CPdfWidgetAnnotation* a0, ulong a1, bool a2) => -989;
    internal static unsafe int ina(CPdfWidgetAnnotation* a0) => -989;
    internal static unsafe int inb(CPdfWidgetAnnotation* a0) => -989;
    internal static unsafe int inc(CPdfWidgetAnnotation* a0, ulong a1) => -989;
    internal static unsafe int inf(CPdfWidgetAnnotation* a0, ulong a1) => -989;
    internal static unsafe int ing(CPdfWidgetAnnotation* a0, ulong a1) => -989;
    internal static unsafe int inh(CPdfWidgetAnnotation* a0, ulong a1) => -989;
    internal static unsafe int ins(CPdfWidgetAnnotation* a0) => -989;
    internal static unsafe int inu(CPdfWidgetAnnotation* a0, CPdfAction* a1) => -989;
    internal static unsafe int ipq(CPdfPage* a0, CPdfWidgetAnnotation* a1) => -989;
    internal static unsafe int ipy(CPdfPage* a0, CPdfWidgetAnnotation* a1) => -989;
    internal static unsafe int iqt(CPdfWidgetAnnotation* a0) => -989;
    internal static unsafe int iqu(CPdfWidgetAnnotation* a0, PDF.Rgb a1) => -989;
    internal static unsafe int iqw(CPdfWidgetAnnotation* a0) => -989;
    internal static unsafe int iqx(CPdfWidgetAnnotation* a0, PDF.Rgb a1) => -989;
    internal static unsafe int iqz(CPdfWidgetAnnotation* a0, bool a1) => -989;
    internal static unsafe int irb(CPdfWidgetAnnotation* a0, int a1) => -989;
    internal static unsafe int ird(CPdfWidgetAnnotation* a0, bool a1) => -989;
    internal static unsafe int irf(CPdfWidgetAnnotation* a0, bool a1) => -989;
    internal static unsafe int irh(CPdfWidgetAnnotation* a0, bool a1) => -989;
    internal static unsafe int irj(CPdfWidgetAnnotation* a0, bool a1) => -989;
    internal static unsafe int irl(CPdfWidgetAnnotation* a0, bool a1) => -989;
    internal static unsafe int irn(CPdfWidgetAnnotation* a0) => -989;
    internal static unsafe int irq(CPdfWidgetAnnotation* a0) => -989;
    internal static unsafe int irr(CPdfWidgetAnnotation* a0, int a1) => -989;
    internal static unsafe int irs(CPdfWidgetAnnotation* a0) => -989;
    internal static unsafe int irv(CPdfWidgetAnnotation* a0, bool a1) => -989;
    internal static unsafe int irx(CPdfWidgetAnnotation* a0, bool a1) => -989;
    internal static unsafe int irz(CPdfWidgetAnnotation* a0, CPdfFormField* a1) => -989;
    internal static unsafe void ips(CPdfPage* a0, CPdfWidgetAnnotation* a1, double a2, double a3) => throw new NotSupportedException();
    internal static unsafe void ipw(CPdfPage* a0, CPdfWidgetAnnotation* a1, double a2, double a3) => throw new NotSupportedException();
}

// Name dictionary, optional content
internal partial class Module1
{
    internal static unsafe int ixo(CPdfNameDictionary* a0) => -989;
    internal static unsafe int iye(CPdfOptionalContent* a0) => -989;
}

// Layout, page text, rendering, XPS
internal partial class Module1
{
    internal static unsafe bool jdu(CPdfPage* a0) => throw new NotSupportedException();
    internal static unsafe bool jei(CPdfPage* a0) => throw new NotSupportedException();
    internal static unsafe int ipm(CPdfLayoutElement* a0) => -989;
    internal static unsafe int izs(CPdfPageLayout* a0) => -989;
    internal static unsafe int izt(CPdfLayoutRoot* a0, CPdfLayoutElement* a1) => -989;
    internal static unsafe int izu(CPdfLayoutRoot* a0) => -989;
    internal static unsafe int izv(CPdfLayoutRoot* a0) => -989;
    internal static unsafe int izw(CPdfLayoutRoot* a0, ulong a1, ulong a2) => -989;
    internal static unsafe int jab(CPdfLayoutRoot* a0, CPdfLayoutElement* a1) => -989;
    internal static unsafe int jbb(CPdfPageRichText* a0) => -989;
    internal static unsafe void ipn(CPdfPage* a0) => throw new NotSupportedException();
}
internal static partial class NativeModule
{
    internal static unsafe bool IsOptionalContentHidden(CPdfDocumentBase* a0, TextSegmentHandle* a1, CPdfObject* a2) => throw new NotSupportedException();
}
