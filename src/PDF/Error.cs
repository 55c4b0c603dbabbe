using System;
using System.Runtime.CompilerServices;

namespace PDF
{
	/// <summary>
	/// Represents an error returned by the PDF SDK.
	/// </summary>
	public class Error : System.Exception
	{
		/// <summary>
		/// Error exception constructor.
		/// </summary>
		public Error(int code) { mCode = code; }
		
		/// <summary>
		/// Throws an Error unless the code reports success or no data.
		/// </summary>
		public static void ThrowIfError(int error)
		{
			// Code -984 counts as success along with 0, so it never throws.
			if( error != 0 && error != -984)
				throw new Error(error);
		}

		/// <summary>
		/// Returns the code of the PDF SDK error.
		/// </summary>
		public int Code
		{
			get
			{
				return mCode;
			}
		}

		private int mCode;
	}
}
