namespace PDF
{
	/// <summary>
	/// Represents a quadrilateral. Unlike a Rect, it is not necessary to
	/// be axis aligned. 
	/// The order of the vertices is counter-clockwise starting with the vertex
	/// that corresponds to Rect LowerLeft. For example, in a Rect, the vertices would be
	/// ordered LowerLeft (Point1), LowerRight (Point2),
	/// UpperRight (Point3), UpperLeft(Point4).
	/// </summary>
	public struct Quadrilateral
	{
		/// <summary>
		/// Constructor allows to quickly initialize a quadrilateral.
		/// </summary>
		public Quadrilateral(Point pt1, Point pt2, Point pt3, Point pt4)
		{
			Point1 = pt1;
			Point2 = pt2;
			Point3 = pt3;
			Point4 = pt4;
		}

		/// <summary>
		/// The first vertex of the quadrilateral.
		/// <remarks>
		/// The first vertex corresponds to Rect.LowerLeft.
		/// </remarks>
		/// </summary>
		public Point Point1;
		/// <summary>
		/// The second vertex of the quadrilateral, counter-clockwise.
		/// <remarks>
		/// The second vertex corresponds to Rect.LowerRight.
		/// </remarks>
		/// </summary>
		public Point Point2;
		/// <summary>
		/// The third vertex of the quadrilateral, counter-clockwise.
		/// <remarks>
		/// The third vertex corresponds to Rect.UpperRight.
		/// </remarks>
		/// </summary>
		public Point Point3;
		/// <summary>
		/// The fourth vertex of the quadrilateral, counter-clockwise.
		/// <remarks>
		/// The fourth vertex corresponds to Rect.UpperLeft.
		/// </remarks>
		/// </summary>
		public Point Point4;
	}
}
