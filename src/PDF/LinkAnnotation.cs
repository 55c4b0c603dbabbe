namespace PDF
{
  /// <summary>
  /// LinkAnnotation class
  /// LinkAnnotation
  /// </summary>
  public unsafe class LinkAnnotation : Annotation
  {
    /// <summary>
    /// Initializes a new instance of the LinkAnnotation class
    /// </summary>
    /// <param name="annotation">Native annotation</param>
    public unsafe LinkAnnotation(CPdfAnnotation* annotation) : base(annotation)
    {
    }

    unsafe CPdfLinkAnnotation* Link()
    {
      // The unchecked cast requires the wrapped native annotation to be a link annotation.
      return (CPdfLinkAnnotation*)m_pAnnotation;
    }

    /// <summary>
    /// Action
    /// </summary>
    public unsafe Action Action
    {
      set
      {
        if (value == null)
        {
          Error.ThrowIfError(Module1.ioz(Link(), null));
        }
        else
        {
          Error.ThrowIfError(Module1.ioz(Link(), value.PdfAction));
        }
        System.GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// HighlightMode
    /// </summary>
    public unsafe LinkHighlightMode HighlightMode
    {
      get
      {
        CPdfAnnotationAppearanceBase.THighlightMode result = Module1.iqr(Link());
        System.GC.KeepAlive(this);
        // The managed enum is a direct cast of the native value, so both enums must keep matching
        // numbering.
        return (LinkHighlightMode)result;
      }
      set
      {
        // The setter ignores any native return value, so an invalid mode raises no exception here.
        Module1.iqq(Link(), (CPdfAnnotationAppearanceBase.THighlightMode)value);
        System.GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Click
    /// </summary>
    public unsafe void Click()
    {
      Error.ThrowIfError(Module1.iqp(Link()));
      System.GC.KeepAlive(this);
    }

  }
}
