using System;
using System.IO;

namespace PDF
{
	public partial class Update
	{
		/// <summary>
		/// Adds a new stream object with the entries of <paramref name="dictionary"/> and the rest of
		/// <paramref name="data"/> as its stream, compressed when <paramref name="compress"/> is set.
		/// </summary>
		public ObjectId Add(Dictionary dictionary, Stream data, bool compress)
		{
			return Add(dictionary, ReadAll(data), compress);
		}

		/// <summary>
		/// Adds a new stream object with the entries of <paramref name="dictionary"/> and <paramref name="data"/>
		/// as its stream, compressed when <paramref name="compress"/> is set.
		/// </summary>
		public unsafe ObjectId Add(Dictionary dictionary, byte[] data, bool compress)
		{
			ObjectId id = ObjectId.InvalidObjectId;
			fixed (byte* bytes = data)
			{
				Error.ThrowIfError(NativeMethods._PdfAddObject(mDocument.PdfDocument(), dictionary.PdfDictionary(), bytes, (ulong)data.Length, compress, &id.mObject, &id.mGeneration));
			}
			GC.KeepAlive(this);
			return id;
		}

		/// <summary>
		/// Replaces the object <paramref name="id"/> by a stream object with the entries of <paramref
		/// name="dictionary"/> and the rest of <paramref name="data"/>; an id that does not exist is an error.
		/// </summary>
		public ObjectId Set(ObjectId id, Dictionary dictionary, Stream data, bool compress)
		{
			return Set(id, dictionary, ReadAll(data), compress);
		}

		/// <summary>
		/// Replaces the object <paramref name="id"/> by a stream object with the entries of <paramref
		/// name="dictionary"/> and <paramref name="data"/>; an id that does not exist is an error.
		/// </summary>
		public unsafe ObjectId Set(ObjectId id, Dictionary dictionary, byte[] data, bool compress)
		{
			fixed (byte* bytes = data)
			{
				Error.ThrowIfError(NativeMethods._PdfSetObject(mDocument.PdfDocument(), id.mObject, id.mGeneration, dictionary.PdfDictionary(), bytes, (ulong)data.Length, compress));
			}
			GC.KeepAlive(this);
			return id;
		}

		private static byte[] ReadAll(Stream data)
		{
			var buffer = new MemoryStream();
			data.CopyTo(buffer);
			return buffer.ToArray();
		}
	}
}
