namespace PDF
{
	public partial struct Matrix
	{
		/// <summary>
		/// Applies the transformation to the point given by its coordinates.
		/// </summary>
		public void ConvertPoint(ref double x, ref double y)
		{
			double convertedX = ScaleX * x + ShearX * y + TranslateX;
			y = ShearY * x + ScaleY * y + TranslateY;
			x = convertedX;
		}
	}
}
