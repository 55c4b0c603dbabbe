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
        // Null detaches the file specification; a failure status is thrown as an Error.
        if (value != null) Error.ThrowIfError(Module1.CPdfFileAttachmentAnnotation_SetFileSpecification(fileAttachment, value.PdfFileSpecification()));
        else Error.ThrowIfError(Module1.CPdfFileAttachmentAnnotation_SetFileSpecification(fileAttachment, null));
        System.GC.KeepAlive(this);
      }
    }
  }
}
