namespace PDF
{
  /// <summary>
  /// InkAnnotation class
  /// InkAnnotation
  /// </summary>
  public unsafe class InkAnnotation : MarkupAnnotation
  {
    /// <summary>
    /// Initializes a new instance of the InkAnnotation class
    /// </summary>
    /// <param name="annotation">Native annotation</param>
    public unsafe InkAnnotation(CPdfAnnotation* annotation) : base(annotation)
    {
    }

    unsafe CPdfInkAnnotation* Ink()
    {
      return (CPdfInkAnnotation*)m_pAnnotation;
    }

    /// <summary>
    /// IsEmpty
    /// </summary>
    public unsafe bool IsEmpty
    {
      get
      {
        bool val = Module1.CPdfInkAnnotation_IsEmpty(Ink());
        System.GC.KeepAlive(this);
        return val;
      }
    }

    /// <summary>
    /// EndPath
    /// </summary>
    public unsafe void EndPath()
    {
      // Ends the stroke currently in progress; IsEmpty reports whether any path data exists.
      Error.ThrowIfError(Module1.CPdfInkAnnotation_EndPath(Ink()));
      System.GC.KeepAlive(this);
    }

  }
}
