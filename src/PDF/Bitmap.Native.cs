using System;

namespace PDF
{
  public unsafe partial class Bitmap
  {
    /// <summary>
    /// Wraps a native bitmap (a rendered page), releasing it once on <c>Dispose</c>.
    /// </summary>
    internal unsafe Bitmap(TPdfBitmap* bitmap)
    {
      m_pBitmap = bitmap;
      mPtr = NativeMethods._BitmapPixels(bitmap);
    }

    /// <summary>
    /// Bitmap width in pixels
    /// </summary>
    public int Width
    {
      get
      {
        int result = NativeMethods._BitmapWidth(m_pBitmap);
        System.GC.KeepAlive(this);
        return result;
      }
    }

    /// <summary>
    /// Bitmap height in pixels
    /// </summary>
    public int Height
    {
      get
      {
        int result = NativeMethods._BitmapHeight(m_pBitmap);
        System.GC.KeepAlive(this);
        return result;
      }
    }

    private void ReleaseNative()
    {
      if (m_pBitmap != null)
      {
        NativeMethods._ReleaseBitmap(m_pBitmap);
        m_pBitmap = null;
        mPtr = IntPtr.Zero;
      }
    }
  }
}
