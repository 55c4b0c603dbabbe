/*
 * Holds a non-negative offset and length pair. Each setter passes a fixed error code to
 * Error.ThrowIfError when given a negative value, and a default instance has both values at zero.
 */
namespace PDF
{
  /// <summary>
  /// ContentRange class
  /// ContentRange
  /// </summary>
  public struct ContentRange
  {
    private int mOffset;

    private int mLength;


    /// <summary>
    /// Offset
    /// </summary>
    public int Offset
    {
      get
      {
        return mOffset;
      }
      set
      {
        if (value < 0)
        {
          Error.ThrowIfError(-996);
        }
        mOffset = value;
      }
    }

    /// <summary>
    /// Length
    /// </summary>
    public int Length
    {
      get
      {
        return mLength;
      }
      set
      {
        if (value < 0)
        {
          Error.ThrowIfError(-996);
        }
        mLength = value;
      }
    }
  }
}
