/*
 * Wraps a native page layout as its layout-root base class.
 */
namespace PDF
{
	public partial class PageLayout
	{
		unsafe internal PageLayout(CPdfPageLayout* layout) : base((CPdfLayoutRoot*)layout)
		{
		}
	}
}
