namespace PDF
{
  /// <summary>
  /// MarkupAnnotation class
  /// MarkupAnnotation
  /// </summary>
  public unsafe class MarkupAnnotation : Annotation
  {
    /// <summary>
    /// Initializes a new instance of the MarkupAnnotation class
    /// </summary>
    /// <param name="annotation">Native annotation</param>
    public unsafe MarkupAnnotation(CPdfAnnotation* annotation) : base(annotation)
    {
    }
  }
}
