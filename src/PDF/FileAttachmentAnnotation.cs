namespace PDF
{
  /// <summary>
  /// FileAttachmentAnnotation class
  /// FileAttachmentAnnotation
  /// </summary>
  public unsafe class FileAttachmentAnnotation : MarkupAnnotation
  {
    /// <summary>
    /// Initializes a new instance of the FileAttachmentAnnotation class
    /// </summary>
    /// <param name="annotation">Native annotation</param>
    public unsafe FileAttachmentAnnotation(CPdfAnnotation* annotation) : base(annotation)
    {
    }

    unsafe CPdfFileAttachmentAnnotation* FileAttachment()
    {
      return (CPdfFileAttachmentAnnotation*)m_pAnnotation;
    }

    /// <summary>
    /// FileSpecification
    /// </summary>
    public unsafe FileSpecification FileSpecification
    {
      set
      {
        var fileAttachment = FileAttachment();
        // Null detaches the file specification; the native return value is ignored, so failures go
        // unreported.
        if (value != null) Module1.imn(fileAttachment, value.PdfFileSpecification());
        else Module1.imn(fileAttachment, null);
        System.GC.KeepAlive(this);
      }
    }
  }
}
