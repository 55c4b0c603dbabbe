namespace PDF
{
  /// <summary>
  /// LineAnnotation class
  /// LineAnnotation
  /// </summary>
  public unsafe class LineAnnotation : ShapeAnnotation
  {
    /// <summary>
    /// Initializes a new instance of the LineAnnotation class
    /// </summary>
    /// <param name="annotation">Native annotation</param>
    public unsafe LineAnnotation(CPdfAnnotation* annotation) : base(annotation)
    {
    }

    unsafe CPdfLineAnnotation* Line()
    {
      return (CPdfLineAnnotation*)m_pAnnotation;
    }

    /// <summary>
    /// LineEnding1
    /// </summary>
    public unsafe LineEnding LineEnding1
    {
      set
      {
        // The managed LineEnding value is cast straight to the native enum, so both must share
        // numbering.
        Error.ThrowIfError(Module1.CPdfLineAnnotation_SetLineEnding1(Line(), (CPdfAnnotation.TLineEnding)value));
        System.GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// LineEnding2
    /// </summary>
    public unsafe LineEnding LineEnding2
    {
      set
      {
        // LineEnding2 applies to the other end of the line and follows the same enum rule.
        Error.ThrowIfError(Module1.CPdfLineAnnotation_SetLineEnding2(Line(), (CPdfAnnotation.TLineEnding)value));
        System.GC.KeepAlive(this);
      }
    }
  }
}
