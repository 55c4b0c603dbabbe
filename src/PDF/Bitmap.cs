using System;

namespace PDF
{
  /// <summary>
  /// Bitmap class
  /// Bitmap
  /// </summary>
  public unsafe partial class Bitmap : IDisposable
  {
    private IntPtr mPtr;

    /// <summary>
    /// Bitmap pixels
    /// </summary>
    public IntPtr Pixels
    {
      get
      {
        return mPtr;
      }
    }

    /// <summary>
    /// Return pointer to unmanaged C++ class
    /// </summary>
    /// <returns>PdfBitmap</returns>
    public unsafe TPdfBitmap* PdfBitmap()
    {
      return m_pBitmap;
    }

    /// <summary>
    /// Native bitmap handle; it must stay valid for as long as Pixels is in use.
    /// </summary>
    unsafe TPdfBitmap* m_pBitmap;

    bool mOwnsBuffer;

    private void Cleanup_()
    {
      ReleaseNative();
    }

    /// <summary>
    /// Dispose
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing)
    {
      // Both branches run the same cleanup, so finalizer and Dispose release identically.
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
      // SuppressFinalize prevents cleanup from running a second time after an explicit Dispose.
      System.GC.SuppressFinalize(this);
      System.GC.KeepAlive(this);
    }
  }
}
