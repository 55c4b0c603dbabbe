using System;

namespace PDF
{
	/// <summary>
	/// Specialization of <see cref="BlockLayoutElement"/> whose children can be reordered in Z-Order.
	/// </summary>
	public partial class LayoutRoot : BlockLayoutElement
	{
		unsafe internal LayoutRoot(CPdfLayoutRoot* block) : base((CPdfLayoutBlock*)block)
		{
		}

		#region Public Methods
		/// <summary>
		/// Removes the clipping associated with <paramref name="element"/> if any.
		/// </summary>
		/// <param name="element">The layout element to remove the clip from.</param>
		unsafe public void RemoveClip(LayoutElement element)
		{
			if (element == null)
			{
				// Each failure is routed through the shared error path with its own code, so a
				// null element and a null native pointer report differently.
				Error.ThrowIfError(-996);
			}
			if (PdfLayoutElement == null || element.PdfLayoutElement == null)
			{
				Error.ThrowIfError(-999);
			}
			Error.ThrowIfError(Module1.CPdfLayoutRoot_RemoveClip(PdfLayoutRoot, element.PdfLayoutElement));
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Move a child layout element in the children of this layout in the <i>Z Order</i>.
		/// </summary>
		/// <param name="srcIndex">source index of layout element in children of this layout to move.</param>
		/// <param name="dstIndex">destination index that source element should move to.</param>
		unsafe public void MoveChildInZOrder(int srcIndex, int dstIndex)
		{
			// Negative indices become very large unsigned values after the cast, so range checking
			// is left to the native side.
			Error.ThrowIfError(Module1.CPdfLayoutRoot_MoveChildInZOrder(PdfLayoutRoot, (ulong)srcIndex, (ulong)dstIndex));
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Gets the Z-Order count.
		/// </summary>
		/// <value>
		/// The Z-Order count.
		/// </value>
		unsafe public int ZOrderCount
		{
			get
			{
				// The native count is narrowed to int; counts above int.MaxValue would wrap.
				int count = (int)Module1.CPdfLayoutRoot_GetZOrderCount(PdfLayoutRoot);
				GC.KeepAlive(this);
				return count;
			}
		}

		/// <summary>
		/// Updates the foreground contents of this layout.
		/// </summary>
		unsafe public void UpdateForegroundContents()
		{
			Error.ThrowIfError(Module1.CPdfLayoutRoot_UpdateForegroundContents(PdfLayoutRoot));
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Sets the current foreground element being edited.
		/// </summary>
		/// <param name="editedElement">The <see cref="LayoutElement"/> to set as the foreground element.</param>
		virtual unsafe public void SetForegroundElement(LayoutElement editedElement)
		{
			// A null argument sends a null native pointer, so the same call also clears the
			// foreground element.
			CPdfLayoutElement* layoutElement = null;
			if (editedElement != null)
			{
				layoutElement = editedElement.PdfLayoutElement;
			}
			Error.ThrowIfError(Module1.CPdfLayoutRoot_SetForegroundElement(PdfLayoutRoot, layoutElement));
			GC.KeepAlive(this);
		}
		#endregion

		#region Internal Methods
		unsafe internal CPdfLayoutRoot* PdfLayoutRoot
		{
			get
			{
				return (CPdfLayoutRoot*)PdfLayoutElement;
			}
		}
		#endregion
	}
}
