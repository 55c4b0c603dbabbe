/*
 * Holds a pointer to native page rich text and reports its content length. When disposed, it
 * releases the native side through ReleaseNative.
 */
using System;

namespace PDF
{

  /// <summary>
  /// PageRichText class
  /// Page Rich Text
  /// </summary>
  public unsafe partial class PageRichText : IDisposable
  {
    unsafe CPdfPageRichText* m_text;

    private void Cleanup_()
    {
      ReleaseNative();
    }

    /// <summary>
    /// ContentLength
    /// </summary>
    public unsafe int ContentLength
    {
      get
      {
        int result = (int)Module1.CPdfPageRichText_GetContentLength(m_text);
        System.GC.KeepAlive(this);
        return result;
      }
    }

    /// <summary>
    /// Dispose
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing)
    {
      // Both branches do the same cleanup, so an explicit Dispose and a non-disposing call release
      // the native side alike.
      if (disposing)
      {
        Cleanup_();
      }
      else
      {
        Cleanup_();
      }
    }

    /// <summary>
    /// Dispose
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      // Once the native side is released here, the finalizer is not run for this object.
      System.GC.SuppressFinalize(this);
      System.GC.KeepAlive(this);
    }
  }
}
