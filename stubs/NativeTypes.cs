// Stand-in for the SDK's native core: the native types that the sources name, as unmanaged structs.
// Their state lives in managed objects of the stand-in (PDFsharp underneath); see NativeHeap.cs.
using System;

public unsafe struct ActionHandle { }
public unsafe struct ActionSlotArray { }
public unsafe struct AdapterHandle { }
public unsafe struct AnnotationHandle { }
public unsafe struct AppearanceHandle { }
public unsafe struct ArgumentCell { }
public unsafe struct AsciiStringBufferHandle { }
public unsafe struct CPdfXObjectLayout { }
public unsafe struct ArgumentListHandle { }
public unsafe struct lp { }
public unsafe struct nq { }
public unsafe struct AttributeBlock { }
public unsafe struct AudioDescriptor { }
public unsafe struct ByteRange { }
public unsafe struct CJSEventHandler { }
public unsafe struct CPdfAction
{
    public enum TType { Unknown, GoTo, GoToR, Launch, URI, Named, JavaScript, ResetForm }
}
public unsafe struct CPdfActionNamed { }
public unsafe struct CPdfActionSequence { }
public unsafe struct CPdfAnnotation
{
    public enum TType { Unknown, Text, Link, FreeText, Line, Square, Circle, Polygon, PolyLine, Highlight, Underline, Squiggly, StrikeOut, Stamp, Caret, Ink, Popup, FileAttachment, Sound, Movie, Widget, Screen, PrinterMark, TrapNet, Watermark, Redact }
    public enum TBorderStyle { Solid, Dashed, Beveled, Inset, Underline }
    public enum TLineEnding { None, Square, Circle, Diamond, OpenArrow, ClosedArrow, Butt, ROpenArrow, RClosedArrow, Slash }
}
public unsafe struct CPdfAnnotationAppearance { }
public unsafe struct CPdfAnnotationAppearanceBase
{
    public enum THighlightMode { None, Invert, Outline, Push }
}
public unsafe struct CPdfArray { }
public unsafe struct CPdfAsciiStringBuffer { }
public unsafe struct CPdfAsyncTask { }
public unsafe struct CPdfAsyncTaskObserver { }
public unsafe struct CPdfBitmapImpl { }
public unsafe struct CPdfButtonField { }
public unsafe struct CPdfCancellationSignal { }
public unsafe struct CPdfCancellationSignalImpl { }
public unsafe struct CPdfCertificate { }
public unsafe struct CPdfCertificateImpl { }
public unsafe struct CPdfCertificateName { }
public unsafe struct CPdfCertificateStore { }
public unsafe struct CPdfChoiceField { }
public unsafe struct CPdfColorSpace { }
public unsafe struct CPdfCompressionOptions { }
public unsafe struct CPdfConsoleExecEvent { }
public unsafe struct CPdfContentStreamElement { }
public unsafe struct CPdfDestination
{
    public enum TType { Undefined, Named, XYZ, Fit, FitH, FitV, FitR, FitB, FitBH, FitBV }
}
public unsafe struct CPdfDeviceGray { }
public unsafe struct CPdfDeviceRGB { }
public unsafe struct CPdfDictionary { }
public unsafe struct CPdfDocument
{
    public struct PageRange { }
}
public unsafe struct CPdfDocumentBase { }
public unsafe struct CPdfDocumentEnvironment { }
public unsafe struct CPdfDocumentEnvironmentImpl { }
public unsafe struct CPdfDocumentInfo { }
public unsafe struct CPdfDocumentObserverImpl { }
public unsafe struct CPdfEnvironment { }
public unsafe struct CPdfEvent { }
public unsafe struct CPdfEventHandler { }
public unsafe struct CPdfFTFace { }
public unsafe struct CPdfFile { }
public unsafe struct CPdfFileAttachmentAnnotation { }
public unsafe struct CPdfFileSpecification { }
public unsafe struct CPdfFileWin { }
public unsafe struct CPdfFilter { }
public unsafe struct CPdfFontDescriptor { }
public unsafe struct CPdfForm { }
public unsafe struct CPdfFormContentLayout { }
public unsafe struct CPdfFormField { }
public unsafe struct CPdfFreeTextAnnotation { }
public unsafe struct CPdfGraphics { }
public unsafe struct CPdfGraphicsOperatorExecutor { }
public unsafe struct CPdfHash { }
public unsafe struct CPdfImageLayout { }
public unsafe struct CPdfIndirectObject { }
public unsafe struct CPdfIndirectObjectWithData { }
public unsafe struct CPdfInkAnnotation { }
public unsafe struct CPdfJSEventHandler { }
public unsafe struct CPdfJSValue { }
public unsafe struct CPdfLayoutBlock { }
public unsafe struct CPdfLayoutElement { }
public unsafe struct CPdfLayoutRoot { }
public unsafe struct CPdfLineAnnotation { }
public unsafe struct CPdfLinkAnnotation { }
public unsafe struct CPdfLoadPageLayoutTask { }
public unsafe struct CPdfLock { }
public unsafe struct CPdfLogicalStructureFragment
{
    public struct Range { }
}
public unsafe struct CPdfMatrix { }
public unsafe struct CPdfNameDictionary { }
public unsafe struct CPdfNameDictionaryObserver { }
public unsafe struct CPdfOCGTree { }
public unsafe struct CPdfObject { }
public unsafe struct CPdfObjectIdentifier { }
public unsafe struct CPdfOperatorExecutor { }
public unsafe struct CPdfOptionalContent { }
public unsafe struct CPdfOptionalContentConfiguration { }
public unsafe struct CPdfOptionalContentGroup { }
public unsafe struct CPdfOptionalContentObserver { }
public unsafe struct CPdfOutline { }
public unsafe struct CPdfOutlineContainer { }
public unsafe struct CPdfOutlineItem { }
public unsafe struct CPdfPSInterpreter { }
public unsafe struct CPdfPage { }
public unsafe struct CPdfPageImporter { }
public unsafe struct CPdfPageLabels
{
    public enum TStyle { }
}
public unsafe struct CPdfPageLayout { }
public unsafe struct CPdfPageModificationsDispatcher { }
public unsafe struct CPdfPageRichText { }
public unsafe struct CPdfParser { }
public unsafe struct CPdfPathLayout { }
public unsafe struct CPdfPattern { }
public unsafe struct CPdfPoint { }
public unsafe struct CPdfPrivateKeyImpl { }
public unsafe struct CPdfProgressListenerImpl { }
public unsafe struct CPdfQuadrilateral { }
public unsafe struct CPdfReadOnlyPageLayoutHost { }
public unsafe struct CPdfRect { }
public unsafe struct CPdfRefObjectBase { }
public unsafe struct CPdfRichTextElementExtension { }
public unsafe struct CPdfRichTextStyle
{
    public enum Unit { Points, Percentage, Automatic }
    public enum TAlign { Left, Center, Right, Justify }
}
public unsafe struct CPdfSecurityHandler { }
public unsafe struct CPdfShapeAnnotation { }
public unsafe struct CPdfSignature { }
public unsafe struct CPdfSignatureCapabilities
{
    public enum TDigestAlgorithm { }
}
public unsafe struct CPdfSignatureFormField { }
public unsafe struct CPdfSignatureValue { }
public unsafe struct CPdfSigningInfo { }
public unsafe struct CPdfSimpleObject { }
public unsafe struct CPdfStandardSecurityHandler { }
public unsafe struct CPdfStream { }
public unsafe struct CPdfStringBuffer { }
public unsafe struct CPdfSystemFontLocator { }
public unsafe struct CPdfSystemIcons { }
public unsafe struct CPdfTaskHandle { }
public unsafe struct CPdfTempEnvironment { }
public unsafe struct CPdfTextFormField { }
public unsafe struct CPdfTextMarkupAnnotation { }
public unsafe struct CPdfTextRecognizerImpl { }
public unsafe struct CPdfTimeStamp { }
public unsafe struct CPdfTimeStampServer { }
public unsafe struct CPdfVariableTextBlock { }
public unsafe struct CPdfWidgetAnnotation { }
public unsafe struct CPdfXObjectImage { }
public unsafe struct CPdfXObjectStream
{
    public struct CDataHandler { }
}
public unsafe struct CXfaEventHandler
{
    public struct CTask { }
}
public unsafe struct CXpsCharProcOperatorExecutor { }
public unsafe struct CXpsGlyphOutlineEncoder { }
public unsafe struct CXpsGraphics
{
    public struct TPathElement { }
    public struct TGraphicsState { }
}
public unsafe struct CXpsOperatorExecutor { }
public unsafe struct CertificateHandle { }
public unsafe struct CoreHandle { }
public unsafe struct DataBufferHandle { }
public unsafe struct DocumentInfoHandle { }
public unsafe struct DoubleArray { }
public unsafe struct DvHandle { }
public unsafe struct EventHandle { }
public unsafe struct FileSpecHandle { }
public unsafe struct FormFieldArray { }
public unsafe struct FormFieldHandle { }
public unsafe struct FuArray { }
public unsafe struct FwArray { }
public unsafe struct HandleWrapper
{
    public struct ObjectIdentifierCursor { }
    public struct ObjectIdentifierIterator { }
    public struct TNode { }
}
public unsafe struct IPdfAsyncTaskInternal { }
public unsafe struct IPdfCancellationSignal { }
public unsafe struct IPdfDocumentObserver { }
public unsafe struct IPdfEnvironment { }
public unsafe struct IPdfEventResultHandler { }
public unsafe struct IPdfImageData { }
public unsafe struct IPdfPageObserver { }
public unsafe struct IPdfRefObject { }
public unsafe struct IPdfSyncLock { }
public unsafe struct JsEventHandlerHandle { }
public unsafe struct JsValueHandle { }
public unsafe struct KeyRecord { }
public unsafe struct NameDictionaryHandle { }
public unsafe struct NamedActionHandle { }
public unsafe struct NativeBufferHandle { }
public unsafe struct NativeStringHandle { }
public unsafe struct ObjectHandle { }
public unsafe struct ObjectHandle2 { }
public unsafe struct ObjectIdentifierArray { }
public unsafe struct ObjectSlotPointer { }
public unsafe struct PageUnit { }
public unsafe struct PathElementPointer { }
public unsafe struct PathSpec { }
public unsafe struct PendingNodeHandle { }
public unsafe struct PlacementScope1
{
    public struct __clr_placement_new_t { }
}
public unsafe struct PlacementScope2
{
    public struct __clr_placement_new_t { }
}
public unsafe struct PlacementScope3
{
    public struct __clr_placement_new_t { }
}
public unsafe struct PlacementScope4
{
    public struct __clr_placement_new_t { }
}
public unsafe struct PrivateKeyHandle { }
public unsafe struct QuadrilateralArray { }
public unsafe struct QuerySlot { }
public unsafe struct QueryToken { }
public unsafe struct QueueJob { }
public unsafe struct QuotaTicket { }
public unsafe struct RectPointer { }
public unsafe struct RefObjectHandle { }
public unsafe struct ScriptHandle { }
public unsafe struct SignatureBufferHandle { }
public unsafe struct SignatureHandle { }
public unsafe struct SigningInfoHandle { }
public unsafe struct SimpleObjectHandle { }
public unsafe struct StreamRecord { }
public unsafe struct StringBufferHandle { }
public unsafe struct SxHandle { }
public unsafe struct SyncLockHandle { }
public unsafe struct TPdfBitmap { }
public unsafe struct TPdfPixelFormat { }
public unsafe struct TextHandle { }
public unsafe struct TextRunArrayHandle { }
public unsafe struct TextRunHandle { }
public unsafe struct TextSegmentHandle { }
public unsafe struct TjTreeHandle { }
public unsafe struct TkTreeHandle { }
public unsafe struct TreeHandle
{
    public struct TreeCursorHandle { }
    public struct TreeIteratorHandle { }
    public struct TNode { }
}
public unsafe struct TreeNodeHandle { }
public unsafe struct TupleUnit { }
public unsafe struct UnicodeCell { }
public unsafe struct VertexRef { }
public unsafe struct ViewFrame { }
public unsafe struct VolumeKey { }
public unsafe struct WidgetAnnotationHandle { }
public unsafe struct WindowSlot { }
public unsafe struct XfaObjectHandle { }
public enum _JsErrorCode { }
public unsafe struct aa
{
    public struct __clr_placement_new_t { }
}
public unsafe struct EventHandlerHandle { }
public unsafe struct StandardSecurityHandlerHandle { }
public unsafe struct SecurityHandlerHandle { }
public unsafe struct ScriptSlotArray { }
public unsafe struct abq { }
public unsafe struct abr { }
public unsafe struct abs { }
public unsafe struct abt { }
public unsafe struct ConsoleTaskHandle { }
public unsafe struct FieldsChangedTaskHandle { }
public unsafe struct LinkAnnotationHandle { }
public unsafe struct XfaTaskHandle { }
public unsafe struct XfaDocumentHandle { }
public unsafe struct ac
{
    public struct __clr_placement_new_t { }
}
public unsafe struct aca { }
public unsafe struct acb { }
public unsafe struct GraphicsStateArray { }
public unsafe struct af
{
    public struct __clr_placement_new_t { }
}
public unsafe struct ag
{
    public struct __clr_placement_new_t { }
}
public unsafe struct ai
{
    public struct __clr_placement_new_t { }
}
public unsafe struct aj
{
    public struct __clr_placement_new_t { }
}
public unsafe struct ak
{
    public struct __clr_placement_new_t { }
}
public unsafe struct ao
{
    public struct __clr_placement_new_t { }
}
public unsafe struct aq
{
    public struct __clr_placement_new_t { }
}
public unsafe struct ar
{
    public struct __clr_placement_new_t { }
}
public unsafe struct ay
{
    public struct __clr_placement_new_t { }
}
public unsafe struct az
{
    public struct __clr_placement_new_t { }
}
public unsafe struct bb
{
    public struct __clr_placement_new_t { }
}
public unsafe struct bd
{
    public struct __clr_placement_new_t { }
}
public unsafe struct bf
{
    public struct __clr_placement_new_t { }
}
public unsafe struct bh
{
    public struct __clr_placement_new_t { }
}
public unsafe struct bi
{
    public struct __clr_placement_new_t { }
}
public unsafe struct bk
{
    public struct __clr_placement_new_t { }
}
public unsafe struct bl
{
    public struct __clr_placement_new_t { }
}
public unsafe struct bn
{
    public struct __clr_placement_new_t { }
}
public unsafe struct bo
{
    public struct __clr_placement_new_t { }
}
public unsafe struct bp
{
    public struct __clr_placement_new_t { }
}
public unsafe struct br
{
    public struct __clr_placement_new_t { }
}
public unsafe struct ConsoleTaskScope
{
    public struct __l2 { public struct CConsoleTask { } }
}
public unsafe struct FieldsChangedTaskScope
{
    public struct __l2 { public struct CFieldsChangedTask { } }
}
public unsafe struct dk { }
public unsafe struct dl { }
public unsafe struct FileHandle { }
public unsafe struct TempEnvironmentHandle { }
public unsafe struct DocumentEnvironmentHandle { }
public unsafe struct ConsoleExecEventHandle { }
public unsafe struct ew { }
public unsafe struct fi { }
public unsafe struct fj { }
public unsafe struct fk { }
public unsafe struct SignatureArray { }
public unsafe struct SignatureValueHandle { }
public unsafe struct TreeBase
{
    public struct TreeBaseIterator { }
    public struct TNode { }
}
public unsafe struct gc { }
public unsafe struct FilterHandle { }
public unsafe struct j
{
    public struct __clr_placement_new_t { }
}
public unsafe struct jg { }
public unsafe struct kg { }
public unsafe struct kh { }
public unsafe struct ki { }
public unsafe struct kj { }
public unsafe struct OptionalContentConfigurationHandle { }
public unsafe struct OcgTreeHandle { }
public unsafe struct OcgTreeArray { }
public unsafe struct BitmapImplHandle { }
public unsafe struct LoadPageLayoutTaskHandle { }
public unsafe struct LogicalStructureFragmentHandle { }
public unsafe struct lh
{
    public struct Node { }
}
public unsafe struct li { }
public unsafe struct lj { }
public unsafe struct lk
{
    public struct Node { }
}
public unsafe struct lo { }
public unsafe struct PageLayoutHandle { }
public unsafe struct VariableTextBlockHandle { }
public unsafe struct mc { }
public unsafe struct PdfDocumentHandle { }
public unsafe struct FormContentLayoutHandle { }
public unsafe struct ContentStreamElementHandle { }
public unsafe struct DictionaryHandle { }
public unsafe struct nj { }
public unsafe struct nn { }
public unsafe struct EventResultHandlerHandle { }
public unsafe struct AsyncTaskHandle { }
public unsafe struct OutlineItemSlotArray { }
public unsafe struct u
{
    public struct __clr_placement_new_t { }
}
public unsafe struct OptionalContentGroupHandle { }
public unsafe struct OutlineItemHandle { }
public unsafe struct ImageLayoutHandle { }
public unsafe struct ui { }
public unsafe struct CancellationSignalImplHandle { }
public unsafe struct uk { }
public unsafe struct FragmentRangeCollection
{
    public struct Iterator { }
    public struct ConstIterator { }
    public struct Node { }
}
public unsafe struct QuadrilateralCollection
{
    public struct Iterator { }
    public struct ConstIterator { }
    public struct Node { }
}
public unsafe struct OptionalContentHandle { }
public unsafe struct PageRangeArray { }
public unsafe struct ProgressListenerHandle { }
public unsafe struct CancellationSignalHandle { }
public unsafe struct PageRichTextHandle { }
public unsafe struct AnnotationArray { }
public unsafe struct PageHandle { }
public unsafe struct wu { }
public unsafe struct DocumentEnvironmentImplHandle { }
public unsafe struct TaskHandlePointer { }
public unsafe struct TextRecognizerHandle { }
public unsafe struct XfaEventHandlerHandle { }

namespace std
{
    public struct _Iterator_base12 { }
    public struct nothrow_t { }
    public struct yn { }
    public struct yo { }
}
namespace xfa
{
    public struct Xfa { }
    public struct Object { }
    public struct ObjectMap { }
    public struct fc { public struct ArgumentList { } }
}
namespace tesseract
{
    /// <summary>
    /// Declared here as an empty value type, unlike Tesseract's TessBaseAPI, which is a class that
    /// carries the engine's state and its recognition methods.
    /// </summary>
    public struct TessBaseAPI { }
    public struct ResultIterator { }
    public struct LTRResultIterator { }
    /// <summary>
    /// Only OEM_DEFAULT is declared, and it takes the value 0 here. Tesseract's OcrEngineMode also
    /// has the Tesseract-only, LSTM-only and combined modes, and gives OEM_DEFAULT the value 3.
    /// </summary>
    public enum OcrEngineMode { OEM_DEFAULT }
}
namespace msdraw
{
    public struct IncrementalIterationHandle { }
}
