/*
 * Wraps a native form content layout as its layout root and keeps its document.
 */
namespace PDF
{
	public partial class FormContentLayout
	{
		unsafe internal FormContentLayout(Document document, CPdfFormContentLayout* layout) : base((CPdfLayoutRoot*)layout)
		{
			mDocument = document;
		}
	}
}
