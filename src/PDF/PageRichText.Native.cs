/*
 * Holds a native page text object and releases it once through the native release call.
 */
namespace PDF
{
  public unsafe partial class PageRichText
  {
    internal unsafe PageRichText(CPdfPageRichText* text)
    {
      m_text = text;
    }

    private void ReleaseNative()
    {
      if (m_text != null)
      {
        NativeMethods._ReleasePageText(m_text);
        m_text = null;
      }
    }
  }
}
