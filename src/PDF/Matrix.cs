using System.Runtime.InteropServices;

namespace PDF
{
	/// <summary>
	/// Represents an affine transformation matrix for two-dimensional space.
	/// </summary>
	public partial struct Matrix
	{
		/// <summary>
		/// Initializes a new instance of the Matrix structure.
		/// </summary>
		public Matrix(double scaleX, double shearY, double shearX, double scaleY, double translateX, double translateY)
		{
			this.ScaleX = scaleX;
			this.ShearY = shearY;
			this.ShearX = shearX;
			this.ScaleY = scaleY;
			this.TranslateX = translateX;
			this.TranslateY = translateY;
		}

		/// <summary>
		/// Applies the transformation to the specified point.
		/// </summary>
		public Point ConvertPoint(Point pt)
		{
			ConvertPoint(ref pt.x, ref pt.y);
			return pt;
		}

		/// <summary>
		/// Gets the identity matrix.
		/// </summary>
		public static Matrix Identity
		{ 
			// Components are in the order a, b, c, d, e, f, so this maps every point to itself.
			get { return new Matrix(1.0, 0.0, 0.0, 1.0, 0.0, 0.0); }
		}

		/// <summary>
		/// Indicates whether the specified matrices are not equal.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool operator != (Matrix l, Matrix r)
		{
			return !(l == r);
		}

		/// <summary>
		/// Indicates whether the specified matrices are equal.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool operator == (Matrix l, Matrix r)
		{
			return 
				l.ScaleX == r.ScaleX && l.ShearY == r.ShearY &&
				l.ShearX == r.ShearX && l.ScaleY == r.ScaleY &&
				l.TranslateX == r.TranslateX && l.TranslateY == r.TranslateY;
		}

		public double ScaleX;
		public double ShearY;
		public double ShearX;
		public double ScaleY;
		public double TranslateX;
		/// <summary>
		/// Translation factor by the vertical axis.
		/// </summary>
		public double TranslateY;
	}
}
