// Stand-in for the SDK's native core: native functions that public members reach and that no issue has
// made work yet, grouped by the issue that makes them work.
using System;

// Pages, page labels, rotation, saving, undo state; Dictionary and Array

// Passwords, permissions, signatures

// JavaScript, posted events, interactive state

// Outline, actions, action sequences

// Annotations, file specifications, focus

// Forms, form fields, rich text styles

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

// Layout, page text, rendering, XPS
