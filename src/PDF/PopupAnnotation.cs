namespace PDF
{
  /// <summary>
  /// PopupAnnotation class
  /// PopupAnnotation
  /// </summary>
  public unsafe class PopupAnnotation : Annotation
  {
    /// <summary>
    /// Initializes a new instance of the PopupAnnotation class
    /// </summary>
    /// <param name="annotation">Native annotation</param>
    public unsafe PopupAnnotation(CPdfAnnotation* annotation) : base(annotation)
    {
    }
  }
}
