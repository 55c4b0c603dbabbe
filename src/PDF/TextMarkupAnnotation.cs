namespace PDF
{
  /// <summary>
  /// TextMarkupAnnotation class
  /// TextMarkupAnnotation
  /// </summary>
  public unsafe class TextMarkupAnnotation : MarkupAnnotation
  {
    /// <summary>
    /// Initializes a new instance of the TextMarkupAnnotation class
    /// </summary>
    /// <param name="annotation">Native annotation</param>
    public unsafe TextMarkupAnnotation(CPdfAnnotation* annotation) : base(annotation)
    {
    }

    unsafe CPdfTextMarkupAnnotation* Annotation()
    {
      return (CPdfTextMarkupAnnotation*)m_pAnnotation;
    }

    /// <summary>
    /// ContainsQuadrilaterals
    /// </summary>
    public unsafe bool ContainsQuadrilaterals
    {
      get
      {
        // Reports whether quadrilateral regions are present, with no error path.
        bool result = Module1.CPdfTextMarkupAnnotation_ContainsQuadrilaterals(Annotation());
        System.GC.KeepAlive(this);
        return result;
      }
    }

  }
}
