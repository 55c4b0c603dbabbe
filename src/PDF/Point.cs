namespace PDF
{
	/// <summary>
	/// Represents a two-dimensional point.
	/// </summary>
	public struct Point
	{
		/// <summary>
		/// Initializes a new instance of the Point structure.
		/// </summary>
		public Point(double x, double y)
		{
			this.x = x;
			this.y = y;
		}

		/// <summary>
		/// An x-coordinate value.
		/// </summary>
		public double x;
		/// <summary>
		/// A y-coordinate value.
		/// </summary>
		public double y;
	}
}
