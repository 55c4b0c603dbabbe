namespace PDF
{
	/// <summary>
	/// Specialization of <see cref="BlockLayoutElement"/> holding variable text.
	/// </summary>
	public partial class VariableTextBlock : BlockLayoutElement
	{
		unsafe internal VariableTextBlock(CPdfVariableTextBlock* block) : base((CPdfLayoutBlock*)block)
		{
		}

		/// <summary>
		/// Applies the specified <see cref="RichTextStyle"/> to the logical substring of this
		/// <see cref="VariableTextBlock"/> starting at logical <paramref name="offset"/> and
		/// whose number of logical <i>Code Units</i> equals <paramref name="length"/>.
		/// </summary>
		/// <param name="offset">The offset.</param>
		/// <param name="length">The length.</param>
		/// <param name="style">The style.</param>
		public void Format(int offset, int length, RichTextStyle style)
		{
			// Passing true selects the default behaviour of the four-argument overload.
			Format(offset, length, style, true);
		}
	}
}
