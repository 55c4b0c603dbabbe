namespace PDF
{

  /// <summary>
  /// PageContentChangedEventArgs class
  /// PageContentChangedEventArgs
  /// </summary>
  public class PageContentChangedEventArgs : System.EventArgs
  {
    private bool mLayoutInvalidated;
    private bool mForegroundElementChanged;

    /// <summary>
    /// Initializes a new instance of the PageContentChangedEventArgs class
    /// </summary>
    /// <param name="layoutInvalidated">Boolean</param>
    /// <param name="foregroundElementChanged">Boolean</param>
    public PageContentChangedEventArgs(bool layoutInvalidated, bool foregroundElementChanged)
    {
      // Each flag is independent, so both may be true for a single change.
      mLayoutInvalidated = layoutInvalidated;
      mForegroundElementChanged = foregroundElementChanged;
    }

    /// <summary>
    /// Page layout is no longer valid
    /// </summary>
    public bool IsLayoutInvalidated
    {
      // When true, any cached page layout should be recomputed.
      get
      {
        return mLayoutInvalidated;
      }
    }

    /// <summary>
    /// Foreground element has changed
    /// </summary>
    public bool IsForegroundElementChanged
    {
      // When true, only the foreground element changed; this is reported separately from layout
      // invalidation.
      get
      {
        return mForegroundElementChanged;
      }
    }
  }
}
