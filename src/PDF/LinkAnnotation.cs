/*
 * Wraps a link annotation. It sets or clears the link's action, reads and writes its highlight
 * mode, and triggers a click, each through a native call on the base annotation pointer.
 */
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
      return (CPdfLinkAnnotation*)m_pAnnotation;
    }

    /// <summary>
    /// Action
    /// </summary>
    public unsafe Action Action
    {
      set
      {
        // Null clears the action with a null native pointer instead of reading PdfAction from a
        // null wrapper.
        if (value == null)
        {
          Error.ThrowIfError(Module1.CPdfLinkAnnotation_SetAction(Link(), null));
        }
        else
        {
          Error.ThrowIfError(Module1.CPdfLinkAnnotation_SetAction(Link(), value.PdfAction));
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
        CPdfAnnotationAppearanceBase.THighlightMode result = Module1.CPdfLinkAnnotation_GetHighlightMode(Link());
        System.GC.KeepAlive(this);
        // The enums are cast by numeric value, so LinkHighlightMode must keep the same values as
        // the native THighlightMode.
        return (LinkHighlightMode)result;
      }
      set
      {
        // The native result of this call is not passed to Error.ThrowIfError.
        Module1.CPdfLinkAnnotation_SetHighlightMode(Link(), (CPdfAnnotationAppearanceBase.THighlightMode)value);
        System.GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Click
    /// </summary>
    public unsafe void Click()
    {
      Error.ThrowIfError(Module1.CPdfLinkAnnotation_Click(Link()));
      System.GC.KeepAlive(this);
    }

  }
}
