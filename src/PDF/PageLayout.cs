using System;

namespace PDF
{
	/// <summary>
	/// A representation of all visible content (i.e. the <i>Layout</i>) for a specific <see cref="Page"/>.
	/// </summary>
	public partial class PageLayout : LayoutRoot
	{
		#region Public Methods
		/// <summary>
		/// Inserts an image into the <see cref="PageLayout"/>.
		/// </summary>
		/// <param name="pt">The position of the image.</param>
		/// <param name="id">The <see cref="ObjectId"/> associated with the image.</param>
		/// <returns>Returns a managed object wrapping the inserted image.
		/// </returns>
		public ImageLayout InsertImage(Point pt, ObjectId id)
		{
			// The default third argument is 0.0.
			return InsertImage(pt, id, 0.0);
		}

		/// <summary>
		/// Sets the current foreground element being edited.
		/// </summary>
		/// <param name="editedElement">The <see cref="LayoutElement"/> to set as the foreground element.</param>
		override public void SetForegroundElement(LayoutElement editedElement)
		{
			// This override only forwards to LayoutRoot.SetForegroundElement, so it behaves
			// exactly like the base method.
			base.SetForegroundElement(editedElement);
		}

		/// <summary>
		/// Saves all modifications made to this layout.
		/// </summary>
		unsafe public void SaveChanges()
		{
			// Edits to the layout stay unsaved until this call returns success.
			Error.ThrowIfError(Module1.CPdfPageLayout_SaveChanges(PdfPageLayout));
			GC.KeepAlive(this);
		}
		#endregion

		#region Internal Methods
		unsafe internal CPdfPageLayout* PdfPageLayout
		{
			get
			{
				return (CPdfPageLayout*)PdfLayoutElement;
			}
		}
		#endregion
	}
}
