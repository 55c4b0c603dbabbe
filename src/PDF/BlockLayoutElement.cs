namespace PDF
{
	/// <summary>
	/// Specialization of <see cref="LayoutElement"/> representing a block of layout content.
	/// </summary>
	public class BlockLayoutElement : LayoutElement
	{
		#region Internal Methods
		/// <summary>
		/// The block pointer is upcast so the base class stores a single element pointer that all
		/// subclasses cast back down.
		/// </summary>
		unsafe internal BlockLayoutElement(CPdfLayoutBlock* block) : base((CPdfLayoutElement*)block)
		{
		}
		#endregion
	}
}
