namespace PDF
{
  /// <summary>
  /// ShapeAnnotation class
  /// ShapeAnnotation
  /// </summary>
  public unsafe class ShapeAnnotation : MarkupAnnotation
  {
    /// <summary>
    /// Initializes a new instance of the ShapeAnnotation class
    /// </summary>
    /// <param name="annotation">Native annotation</param>
    public unsafe ShapeAnnotation(CPdfAnnotation* annotation) : base(annotation)
    {
    }

    unsafe CPdfShapeAnnotation* Annotation()
    {
      return (CPdfShapeAnnotation*)m_pAnnotation;
    }

    /// <summary>
    /// SetInteriorColor
    /// </summary>
    /// <param name="r">Byte</param>
    /// <param name="g">Byte</param>
    /// <param name="b">Byte</param>
    public unsafe void SetInteriorColor(byte r, byte g, byte b)
    {
      // Neither colour call checks a native result, so a failure shows up as no exception.
      Module1.CPdfShapeAnnotation_SetInteriorColor(Annotation(), r, g, b);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// ClearInteriorColor
    /// </summary>
    public unsafe void ClearInteriorColor()
    {
      // Removes the interior colour entirely rather than setting it to black.
      Module1.CPdfShapeAnnotation_ClearInteriorColor(Annotation());
      System.GC.KeepAlive(this);
    }
  }
}
