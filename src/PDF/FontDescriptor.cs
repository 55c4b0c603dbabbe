using System;
using System.Runtime.CompilerServices;

namespace PDF
{
	/// <summary>
	/// Represents additional font attributes
	/// </summary>
	public class FontDescriptor
	{
		/// <summary>
		/// An empty descriptor.
		/// </summary>
		public FontDescriptor()
		{
		}

		/// <summary>
		/// Made by the native core from a PDF font's descriptor.
		/// </summary>
		internal FontDescriptor(string fontName, double? weight, FontDescriptorFlags flags, string fontFamily, double? stretch)
		{
			mFontName = fontName;
			mWeight = weight;
			mFlags = flags;
			mFontFamily = fontFamily;
			mStretch = stretch;
		}

		/// <summary>
		/// Gets the font name.
		/// </summary>
		public string FontName
		{
			get { return mFontName; }
		}

		/// <summary>
		/// Gets the font weight.
		/// </summary>
		public double? FontWeight
		{
			get { return mWeight; }
		}

		/// <summary>
		/// Gets the font flags.
		/// </summary>
		/// <remarks>
		/// Font flags. Bit flags indicating various characteristics of the font.
		/// </remarks>
		public FontDescriptorFlags  Flags
		{
			get { return mFlags; }
		}

		/// <summary>
		/// Gets the font family.
		/// </summary>
	    /// <remarks>
		/// A global language name indicating the font family name in as specified 
		/// in the 'font name formation specification' proposal
		/// </remarks>
		public string FontFamily
		{
			get { return mFontFamily; }
		}

		/// <summary>
		/// Gets the font stretch.
		/// </summary>
		/// <remarks>
		/// The font width expressed as a percentage of the normal width.
		/// </remarks>
		public double? FontStretch
		{
			get { return mStretch; }
		}

		/// <summary>
		/// Internal, should not be used in API
		/// </summary>
		internal string BaseFont
		{
			get
			{
				// Strips a six-character subset tag plus '+'. For example, a name such as
				// ABCDEF+Arial becomes Arial. Names of seven characters or fewer are returned as
				// they are.
				if (mFontName != null && mFontName.Length > 7 && mFontName[6] == '+')
				{
					try
					{
						return mFontName.Substring(7);
					}
					finally
					{
						GC.KeepAlive(this);
					}
				}
				
				GC.KeepAlive(this);
				return mFontName;
			}
		}
		
		/// <summary>
		/// InternalFontName
		/// </summary>
		private string mFontName;
		
		/// <summary>
		/// Internal FontWeight
		/// </summary>
		private double? mWeight;
		
		/// <summary>
		/// Internal FontFlags
		/// </summary>
		private FontDescriptorFlags mFlags;

		/// <summary>
		/// Internal FontFamily
		/// </summary>
		private string mFontFamily;
		
		/// <summary>
		/// Internal FontStretch
		/// </summary>
		private double? mStretch;
	}
}
