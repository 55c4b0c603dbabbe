namespace PDF
{
	/// <summary>
	/// Represents a rectangle.
	/// </summary>
	public struct Rect
	{
		/// <summary>
		/// Initializes a new instance of the Rect structure from its lower left and upper right corners.
		/// </summary>
		public Rect(Point lowerLeft, Point upperRight)
		{
			mLowerLeft = lowerLeft;
			mUpperRight = upperRight;
		}

		/// <summary>
		/// Gets the top coordinate of the rectangle.
		/// </summary>
		public double Top { get { return mUpperRight.y; } }

		/// <summary>
		/// Gets the bottom coordinate of the rectangle.
		/// </summary>
		public double Bottom { get { return mLowerLeft.y; } }

		/// <summary>
		/// Gets left coordinate of the rectangle.
		/// </summary>
		public double Left { get { return mLowerLeft.x; } }

		/// <summary>
		/// Gets the right coordinate of the rectangle.
		/// </summary>
		public double Right { get { return mUpperRight.x; } }

		/// <summary>
		/// Gets the lower left point of the rectangle.
		/// </summary>
		public Point LowerLeft { get { return mLowerLeft; } }

		/// <summary>
		/// Gets the upper right point of the rectangle.
		/// </summary>
		public Point UpperRight { get { return mUpperRight; } }

		/// <summary>
		/// Gets the rectangle width.
		/// </summary>
		public double Width { get { return mUpperRight.x - mLowerLeft.x; } }

		/// <summary>
		/// Gets the rectangle height.
		/// </summary>
		public double Height { get { return mUpperRight.y - mLowerLeft.y; } }

		/// <summary>
		///internal , should not be used in API
		/// </summary>
		private Point mLowerLeft;

		/// <summary>
		///internal , should not be used in API
		/// </summary>
		private Point mUpperRight;
	}
}
