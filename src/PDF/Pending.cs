// Own members that the first commit calls and that no issue has made work yet, grouped by the issue that
// makes them work.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

// Pages, page labels, rotation, saving, undo state; Dictionary and Array
namespace PDF
{
	public partial class Document
	{
		public Task SaveOptimizedAsync(string path, bool incremental, CompressionOptions compressionOptions, CancellationToken cancellationToken, IProgress<float> progress) { throw new NotSupportedException(); }
		public void PushState(Dictionary userData, bool disableUndo) { throw new NotSupportedException(); }
		public void InsertPages(int position, int count, Rect boundingBox, double userUnit, bool extendEndingPageLabelsRange) { throw new NotSupportedException(); }
	}

	public partial class Dictionary
	{
		unsafe internal Dictionary(CPdfDictionary* dictionary) { throw new NotSupportedException(); }
		private void OnDispose() { throw new NotSupportedException(); }
	}

	public partial class Array
	{
		private void OnDispose() { throw new NotSupportedException(); }
	}
}

// Passwords, permissions, signatures
namespace PDF
{
	public partial class Document
	{
		private int SetPasswordInternal(string password) { return -989; }
	}

	public partial class Signature
	{
		unsafe internal Signature(CPdfSignature* signature) { throw new NotSupportedException(); }
		private void ReleaseUnmanaged() { throw new NotSupportedException(); }
	}

	internal partial class CertificateStore
	{
		internal static unsafe int FindCertificateBySubject(System.Security.Cryptography.X509Certificates.StoreName storeName, System.Security.Cryptography.X509Certificates.StoreLocation storeLocation, CPdfCertificateName* subject, bool privateKeyRequired, IPdfCancellationSignal* cancellationSignal, CPdfCertificateImpl** result) { return -989; }
	}

	public partial class SecurityHandler
	{
		private void ReleaseNative() { throw new NotSupportedException(); }
	}
}

// JavaScript, posted events, interactive state
namespace PDF
{
	public partial class Document
	{
		public void EvaluateScript(string script, string mimeType) { throw new NotSupportedException(); }
	}

	public abstract partial class Environment
	{
		public void EvaluateScript(Document document, string script, string mimeType) { throw new NotSupportedException(); }
	}

	public partial class Event
	{
		private void ReleaseUnmanaged() { throw new NotSupportedException(); }
	}
}

// Outline, actions, action sequences
namespace PDF
{
	public unsafe partial class Action
	{
		public Action(CPdfAction* action) { throw new NotSupportedException(); }
		private void DisposeMemoryManaged_m_pAction() { throw new NotSupportedException(); }
	}

	public partial class ActionSequence
	{
		internal Action CreateCompositeAction(Document document) { throw new NotSupportedException(); }
	}

	public partial class Outline
	{
		internal Outline(Document document) { throw new NotSupportedException(); }
		private void LoadItems() { throw new NotSupportedException(); }
		private void ReleaseUnmanaged() { throw new NotSupportedException(); }

		public partial class Item
		{
			internal void InsertSuccessorItem(IList<int> indexPath, int level, Item item) { throw new NotSupportedException(); }
			private void ReleaseUnmanaged() { throw new NotSupportedException(); }
		}
	}

	public partial class Destination
	{
		private void DisposeMemoryManaged_m_pDestination() { throw new NotSupportedException(); }
	}
}

// Annotations, file specifications, focus

// Forms, form fields, rich text styles
namespace PDF
{
	public partial class Form
	{
		unsafe internal Form(CPdfForm* form) { throw new NotSupportedException(); }
		private void DisposeMemoryManaged_m_pForm() { throw new NotSupportedException(); }
		public FormField AddField<T>(string name) where T : FormField { throw new NotSupportedException(); }
	}

	public partial class FormField
	{
		unsafe internal FormField(CPdfFormField* field) { throw new NotSupportedException(); }
		private void DisposeMemoryManaged_m_pField() { throw new NotSupportedException(); }
	}
}

// Name dictionary, optional content, updates, XFA, page import
namespace PDF
{
	public partial class NameDictionary
	{
		unsafe internal NameDictionary(CPdfDocument* document) { throw new NotSupportedException(); }
		private void ReleaseUnmanaged() { throw new NotSupportedException(); }
	}

	public partial class OptionalContent
	{
		private void ReleaseUnmanaged() { throw new NotSupportedException(); }

		public partial class Item
		{
			private void ReleaseUnmanaged() { throw new NotSupportedException(); }
		}
	}

	public partial class Update
	{
		public ObjectId Add(Dictionary dictionary, Stream data, bool compress) { throw new NotSupportedException(); }
		public ObjectId Add(Dictionary dictionary, byte[] data, bool compress) { throw new NotSupportedException(); }
		public ObjectId Set(ObjectId id, Dictionary dictionary, Stream data, bool compress) { throw new NotSupportedException(); }
		public ObjectId Set(ObjectId id, Dictionary dictionary, byte[] data, bool compress) { throw new NotSupportedException(); }
	}

	public partial class Utils
	{
		private static void ExportXFA(Document document, string path, string packet) { throw new NotSupportedException(); }
		private static void ImportXFA(Document document, string path, string packet) { throw new NotSupportedException(); }
	}

	public partial class PageImporter
	{
		private void ReleaseNative() { throw new NotSupportedException(); }
	}
}

// Layout, page text, rendering, XPS, fonts
namespace PDF
{
	public partial class LayoutElement
	{
		unsafe internal LayoutElement(CPdfLayoutElement* element) { throw new NotSupportedException(); }
		private void OnDispose() { throw new NotSupportedException(); }
	}

	public partial class Page
	{
		public PageLayout GetLayout(bool createForeground) { throw new NotSupportedException(); }
		public PageRichText GetText(bool includeForeground) { throw new NotSupportedException(); }
	}

	public unsafe partial class Bitmap
	{
		public int Width { get { throw new NotSupportedException(); } }
		public int Height { get { throw new NotSupportedException(); } }
		private void jxn() { throw new NotSupportedException(); }
	}

	public unsafe partial class PageRichText
	{
		private void jxp() { throw new NotSupportedException(); }
	}

	public partial class PageLayout
	{
		public ImageLayout InsertImage(Point point, ObjectId imageId, double scale) { throw new NotSupportedException(); }
	}

	public partial class VariableTextBlock
	{
		public void Format(int offset, int length, RichTextStyle style, bool keepParagraphStyle) { throw new NotSupportedException(); }
	}

	public partial class XpfPageEncoder
	{
		public void Encode(Page page, ISet<ObjectId> hiddenGroups, System.Xml.XmlWriter xmlWriter, CancellationToken cancelationToken, bool useGlyphs) { throw new NotSupportedException(); }
	}
}

internal partial class Module1
{
    internal static string FindFontUri(string baseFont, string cidFontCollection, uint flags, uint weight, ulong fallbackLevel) { throw new NotSupportedException(); }
}
