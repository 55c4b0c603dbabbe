using System;
using System.IO;

namespace PDF
{
	/// <summary>
	/// Facilitates updating indirect objects in a PDF document.
	/// </summary>
	/// <remarks>
	/// This class should be used to add new objects to the document, or to replace the content of existing
	/// indirect objects.
	/// </remarks>
	public partial class Update
	{
		/// <summary>
		/// Construct a new instance of this <see cref="Update"/> class.
		/// </summary>
		/// <param name="document">The document.</param>
		public Update(Document document)
		{
			// The document is stored as given without a null check; every Add or Set goes to this
			// document.
			mDocument = document;
		}

		/// <summary>
		/// Adds a new stream object to the Document with the specified <see cref="Dictionary"/> and
		/// <paramref name="data"/> representations.
		/// </summary>
		/// <param name="dictionary">The stream dictionary metadata.</param>
		/// <param name="data">The actual stream data as a sequence of bytes.</param>
		/// <returns>The <see cref="ObjectId"/> correspond to the new stream object added to the <see cref="Document"/>.
		/// </returns>
		public ObjectId Add(Dictionary dictionary, Stream data)
		{
			// Stream data is added with false and byte arrays with true; the meaning of the flag
			// lives in the three-argument overload.
			return Add(dictionary, data, false);
		}

		/// <summary>
		/// Adds a new stream object to the Document with the specified <see cref="Dictionary"/> and
		/// <paramref name="data"/> representations.
		/// </summary>
		/// <param name="dictionary">The stream dictionary metadata.</param>
		/// <param name="data">The actual stream data as a sequence of bytes.</param>
		/// <returns>The <see cref="ObjectId"/> correspond to the new stream object added to the <see cref="Document"/>.
		/// </returns>
		public ObjectId Add(Dictionary dictionary, byte[] data)
		{
			return Add(dictionary, data, true);
		}

		/// <summary>
		/// Updates the specified indirect object by associating it with the specified <see
		/// cref="Dictionary"/> and <see cref="Stream"/>, using the <see cref="ObjectId"/> <paramref name="id"/> to
		/// uniquely identify that object.
		/// </summary>
		/// <param name="id">The <see cref="ObjectId"/>, which is a composite of the <i>Object Number</i> and
		/// <i>Generation Number</i>.</param>
		/// <param name="dictionary">The <see cref="Dictionary"/> associated with the object of <paramref
		/// name="id"/>.</param>
		/// <param name="data">The new <see cref="Stream"/> attached to the object corresponding to <paramref
		/// name="id"/>.</param>
		/// <returns>The <see cref="ObjectId"/> of the updated object.</returns>
		public ObjectId Set(ObjectId id, Dictionary dictionary, Stream data)
		{
			// Both Set overloads pass true, unlike Add, where only the byte-array overload does.
			return Set(id, dictionary, data, true);
		}

		/// <summary>
		/// Updates the specified indirect object by associating it with the specified <see
		/// cref="Dictionary"/> and data, using the <see cref="ObjectId"/> <paramref name="id"/> to
		/// uniquely identify that object.
		/// </summary>
		/// <param name="id">The <see cref="ObjectId"/>, which is a composite of the <i>Object Number</i> and
		/// <i>Generation Number</i>.</param>
		/// <param name="dictionary">The <see cref="Dictionary"/> associated with the object of <paramref
		/// name="id"/>.</param>
		/// <param name="data">The new data attached to the object corresponding to <paramref
		/// name="id"/>.</param>
		/// <returns>The <see cref="ObjectId"/> of the updated object.</returns>
		public ObjectId Set(ObjectId id, Dictionary dictionary, byte[] data)
		{
			return Set(id, dictionary, data, true);
		}

		#region Private Members/Attributes

		private Document mDocument;

		#endregion
	}
}
