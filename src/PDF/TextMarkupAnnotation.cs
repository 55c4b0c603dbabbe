namespace PDF
{
  /// <summary>
  /// TextMarkupAnnotation class
  /// TextMarkupAnnotation
  /// </summary>
  public unsafe class TextMarkupAnnotation : MarkupAnnotation
  {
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
        bool result = Module1.iox(Annotation());
        System.GC.KeepAlive(this);
        return result;
      }
    }

  }
}
