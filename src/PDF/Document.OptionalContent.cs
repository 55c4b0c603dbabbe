using System;

namespace PDF
{
	public partial class Document
	{
		/// <summary>
		/// Get the document's optional content (layers).
		/// </summary>
		public OptionalContent OptionalContent
		{
			get
			{
				// Created lazily on first access and cached, like Outline.
				if (mOptionalContent == null)
				{
					mOptionalContent = new OptionalContent(this);
				}
				return mOptionalContent;
			}
		}
	}
}
