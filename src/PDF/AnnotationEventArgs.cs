namespace PDF
{

  /// <summary>
  /// AnnotationEventArgs class
  /// AnnotationEventArgs
  /// </summary>
  public class AnnotationEventArgs : System.EventArgs
  {
    private Annotation mAnnotation;

    /// <summary>
    /// Annotation
    /// </summary>
    public Annotation Annotation
    {
      get
      {
        return mAnnotation;
      }
    }

    /// <summary>
    /// Initializes a new instance of the AnnotationEventArgs class
    /// </summary>
    /// <param name="annotation">Annotation</param>
    public AnnotationEventArgs(Annotation annotation)
    {
      // A null annotation is stored without any check.
      mAnnotation = annotation;
    }
  }
}
