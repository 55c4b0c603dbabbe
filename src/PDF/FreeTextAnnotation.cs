/*
 * Exposes a free text annotation's content length, default and ranged rich text styles, and border
 * color by forwarding each call to a native function on the shared annotation pointer. Native
 * status codes go through Error.ThrowIfError, and GC.KeepAlive after each call keeps the wrapper
 * reachable until the native call has returned.
 */
namespace PDF
{
  /// <summary>
  /// FreeTextAnnotation class
  /// FreeTextAnnotation
  /// </summary>
  public unsafe class FreeTextAnnotation : MarkupAnnotation
  {
    /// <summary>
    /// Initializes a new instance of the FreeTextAnnotation class
    /// </summary>
    /// <param name="annotation">Native annotation</param>
    public unsafe FreeTextAnnotation(CPdfAnnotation* annotation) : base(annotation)
    {
    }

    /// <summary>
    /// Reinterprets the base class pointer, so it is only valid when the native object really is a
    /// free text annotation.
    /// </summary>
    unsafe CPdfFreeTextAnnotation* FreeText()
    {
      return (CPdfFreeTextAnnotation*)m_pAnnotation;
    }

    /// <summary>
    /// ContentLength
    /// </summary>
    public unsafe int ContentLength
    {
      get
      {
        // The native length is narrowed to int by an unchecked cast.
        int result = (int)Module1.CPdfFreeTextAnnotation_GetContentLength(FreeText());
        System.GC.KeepAlive(this);
        return result;
      }
    }

    /// <summary>
    /// GetDefaultStyle
    /// </summary>
    /// <returns>RichTextStyle</returns>
    public unsafe RichTextStyle GetDefaultStyle()
    {
      // A fresh style is created for the native call to fill, and the caller gets that new object.
      RichTextStyle val = new RichTextStyle();
      Error.ThrowIfError(Module1.CPdfFreeTextAnnotation_GetDefaultStyle(FreeText(), val.PdfStyle()));
      System.GC.KeepAlive(this);
      return val;
    }

    /// <summary>
    /// SetDefaultStyle
    /// </summary>
    /// <param name="style">RichTextStyle</param>
    public unsafe void SetDefaultStyle(RichTextStyle style)
    {
      Error.ThrowIfError(Module1.CPdfFreeTextAnnotation_SetDefaultStyle(FreeText(), style.PdfStyle()));
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// UpdateDefaultStuyle
    /// </summary>
    /// <param name="style">RichTextStyle</param>
    /// <param name="overrideOnctent">Boolean</param>
    public unsafe void UpdateDefaultStuyle(RichTextStyle style, bool overrideOnctent)
    {
      Error.ThrowIfError(Module1.CPdfFreeTextAnnotation_UpdateDefaultStyle(FreeText(), style.PdfStyle(), overrideOnctent));
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// SetStyle
    /// </summary>
    /// <param name="offset">ULong</param>
    /// <param name="lenght">ULong</param>
    /// <param name="style">RichTextStyle</param>
    public unsafe void SetStyle(int offset, int lenght, RichTextStyle style)
    {
      // Both ints are cast to ulong unchecked, so callers keep them non-negative; -1 would arrive
      // as 18446744073709551615.
      Error.ThrowIfError(Module1.CPdfFreeTextAnnotation_SetStyle(FreeText(), (ulong)offset, (ulong)lenght, style.PdfStyle()));
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// BorderColor
    /// </summary>
    public unsafe Rgb BorderColor
    {
      get
      {
        Rgb result = new Rgb(Module1.CPdfFreeTextAnnotation_GetBorderColor(FreeText()));
        System.GC.KeepAlive(this);
        return result;
      }
      set
      {
        // Packs the channels as 0xRRGGBB: R=0x12, G=0x34 and B=0x56 give 0x123456.
        Error.ThrowIfError(Module1.CPdfFreeTextAnnotation_SetBorderColor(FreeText(), (uint)((( value.R << 8) | value.G) << 8) | value.B));
        System.GC.KeepAlive(this);
      }
    }

  }
}
