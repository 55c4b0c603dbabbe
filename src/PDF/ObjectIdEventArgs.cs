namespace PDF
{

  /// <summary>
  /// ObjectIdEventArgs class
  /// ObjectIdEventArgs
  /// </summary>
  public class ObjectIdEventArgs : System.EventArgs
  {
    private ObjectId mId;

    /// <summary>
    /// Initializes a new instance of the ObjectIdEventArgs class
    /// </summary>
    /// <param name="id">ObjectId</param>
    public ObjectIdEventArgs(ObjectId id)
    {
      // Stores the id as given; the property only reads it back.
      mId = id;
    }

    /// <summary>
    /// Id
    /// </summary>
    public ObjectId Id
    {
      get
      {
        return mId;
      }
    }
  }
}
