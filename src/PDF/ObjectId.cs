using System;
using System.Runtime.InteropServices;

namespace PDF
{
	/// <summary>
	/// Represents an object identifier inside a PDF document.
	/// </summary>
	public partial struct ObjectId : IComparable
	{
		/// <summary>
		/// Represents an object number identifying the PDF object.
		/// </summary>
		public uint mObject;
		/// <summary>
		/// Represents the version number of the PDF object.
		/// </summary>
		public uint mGeneration;

		/// <summary>
		/// Gets an object number identifying the PDF object.
		/// </summary>
		public uint Object
		{
			get { return mObject; }
		}

		/// <summary>
		/// Gets a version number of the PDF object.
		/// </summary>
		public uint Generation
		{
			get { return mGeneration; }
		}

		/// <summary>
		/// Initializes a new instance of the ObjectId structure.
		/// </summary>
		/// <param name="obj">An object number identifying the PDF object.</param>
		/// <param name="gen">A version number of the PDF object.</param>
		public ObjectId(uint obj, uint gen)
		{
			mObject = obj;
			mGeneration = gen;
		}

		/// <summary>
		/// Determines whether the ObjectId instance contains a valid identifier.
		/// </summary>
		public bool IsValid
		{
			// Object number 0 marks an invalid id, whatever the generation.
			[return: MarshalAs(UnmanagedType.U1)]
			get { return mObject != 0; }
		}

		/// <summary>
		/// Gets the default ObjectId value.
		/// </summary>
		public static ObjectId InvalidObjectId
		{
			get { ObjectId id; id.mObject = 0; id.mGeneration = 0; return id; }
		}

		/// <summary>
		/// Indicates whether the current instance is equal to another instance of the ObjectId structure.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool Equals(ObjectId id)
		{
			return (mObject == 0 && id.mObject == 0) || (mObject == id.mObject && mGeneration == id.mGeneration);
		}

		/// <summary>
		/// Indicates whether the specified identifiers are equal.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool operator ==(ObjectId l, ObjectId r)
		{
			return l.Equals(r);
		}

		/// <summary>
		/// Indicates whether the specified identifiers are not equal.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool operator !=(ObjectId l, ObjectId r)
		{
			return !l.Equals(r);
		}
	}
}
