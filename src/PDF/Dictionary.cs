using System;
using System.Runtime.InteropServices;

namespace PDF
{

	/// <summary>
	/// Manages the lifetime of a PDF dictionary object.
	/// </summary>
	public partial class Dictionary : IDisposable
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Dictionary"/> class.
		/// </summary>
		unsafe public Dictionary()
		{
			m_pDictionary = Module1.CPdfDictionary_Create();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Gets the number of elements in this dictionary.
		/// </summary>
		unsafe public int Size
		{
			get
			{
				// The native count is unsigned; a value above int.MaxValue would wrap to a
				// negative number.
				uint ret = Module1.CPdfDictionary_GetSize(m_pDictionary);
				GC.KeepAlive(this);
				return (int)ret;
			}
		}

		/// <summary>
		/// Allows access to the native object to facilitate advanced use cases.
		/// </summary>
		/// <returns>A pointer to the native object.</returns>
		unsafe public CPdfDictionary* PdfDictionary()
		{
			return m_pDictionary;
		}

		/// <summary>
		/// Sets the value associated with the specified key to of <paramref name="value"/> - a <i>Name</i>.
		/// </summary>
		/// <param name="key">The key whose value will be set.</param>
		/// <param name="value">The value, a name.</param>
		unsafe public void SetNameValue(string key, string value)
		{
			// Keys and values are marshalled as ANSI, so characters outside the current code page
			// do not survive the conversion.
			IntPtr pKey = Marshal.StringToHGlobalAnsi(key);
			IntPtr pValue = Marshal.StringToHGlobalAnsi(value);
			int rV = Module1.CPdfDictionary_SetValue(m_pDictionary, (sbyte*)pKey.ToPointer(), (sbyte*)pValue.ToPointer());
			// The buffers are freed before the status is checked, so an error does not leak them;
			// an exception thrown by the native call itself would still leak them.
			Marshal.FreeHGlobal(pKey);
			Marshal.FreeHGlobal(pValue);
			Error.ThrowIfError(rV);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Sets the value associated with the specified key to an indirect object reference.
		/// </summary>
		/// <param name="key">The key whose value will be set.</param>
		/// <param name="value">The <see cref="ObjectId"/> of the indirect object being referenced.</param>
		unsafe public void SetValue(string key, ObjectId value)
		{
			IntPtr pKey = Marshal.StringToHGlobalAnsi(key);
			int rV = Module1.CPdfDictionary_SetValue(m_pDictionary, (sbyte*)pKey.ToPointer(), value.mObject, value.mGeneration);
			Marshal.FreeHGlobal(pKey);
			Error.ThrowIfError(rV);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Sets the value associated with the specified key to of <paramref name="value"/> - an <i>Integer</i>.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		unsafe public void SetValue(string key, int value)
		{
			IntPtr pKey = Marshal.StringToHGlobalAnsi(key);
			int rV = Module1.CPdfDictionary_SetValue(m_pDictionary, (sbyte*)pKey.ToPointer(), value);
			Marshal.FreeHGlobal(pKey);
			Error.ThrowIfError(rV);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Sets the value associated with the specified key to <paramref name="value"/> - a <i>Real</i>.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		unsafe public void SetValue(string key, double value)
		{
			IntPtr pKey = Marshal.StringToHGlobalAnsi(key);
			int rV = Module1.CPdfDictionary_SetValue(m_pDictionary, (sbyte*)pKey.ToPointer(), value);
			Marshal.FreeHGlobal(pKey);
			Error.ThrowIfError(rV);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Sets the value associated with the specified key to <paramref name="value"/> - a <i>Dictionary</i>.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		unsafe public void SetValue(string key, Dictionary value)
		{
			IntPtr pKey = Marshal.StringToHGlobalAnsi(key);
			// Only the native pointer is stored in this dictionary, not the managed wrapper, so
			// value has to stay undisposed for as long as the engine reads it.
			int rV = Module1.CPdfDictionary_SetValue(m_pDictionary, (sbyte*)pKey.ToPointer(), (CPdfObject*)value.m_pDictionary);
			Marshal.FreeHGlobal(pKey);
			Error.ThrowIfError(rV);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Sets the value associated with the specified key to <paramref name="value"/> - an <i>Array</i>.
		/// </summary>
		/// <param name="key">The key whose value will be set.</param>
		/// <param name="value">The <see cref="Array"/> object set.</param>
		unsafe public void SetValue(string key, Array value)
		{
			IntPtr pKey = Marshal.StringToHGlobalAnsi(key);
			// The array is passed as a generic native object, the same as a nested Dictionary.
			int rV = Module1.CPdfDictionary_SetValue(m_pDictionary, (sbyte*)pKey.ToPointer(), (CPdfObject*)value.PdfArray());
			Marshal.FreeHGlobal(pKey);
			Error.ThrowIfError(rV);
			GC.KeepAlive(this);
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bVal)
		{
			OnDispose();
		}

		/// <summary>
		/// Release all resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
		#region Protected Members/Attributes

		// A pointer to the native CPdfDictionary instance being wrapped.
		unsafe protected CPdfDictionary* m_pDictionary;

		#endregion
	}
}
