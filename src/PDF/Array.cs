using System;
using System.Runtime.InteropServices;

namespace PDF
{
	/// <summary>
	/// Manages the native instance of a PDF array.
	/// </summary>
	public partial class Array : IDisposable
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Array"/> class.
		/// </summary>
		unsafe public Array()
		{
			m_pArray = Module1.CPdfArray_Create();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Number of elements in this array.
		/// </summary>
		unsafe public int Size
		{
			get
			{
				// The native size is narrowed to int.
				int ret = (int)Module1.CPdfArray_GetSize(m_pArray);
				GC.KeepAlive(this);
				return ret;
			}
		}

		/// <summary>
		/// Returns a pointer to the underlying native array.
		/// </summary>
		unsafe public CPdfArray* PdfArray()
		{
			return m_pArray;
		}

		/// <summary>
		/// Append an element that is an indirect reference to an object.
		/// </summary>
		/// <param name="id">The id of the object being referenced.</param>
		unsafe public void Append(ObjectId id)
		{
			uint a, b;
			// The object number and generation are passed to the native layer in that order:
			// object first, then generation.
			b = id.mObject;
			a = id.mGeneration;

			Error.ThrowIfError(Module1.CPdfArray_Append(m_pArray, b, a));
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Append an element that is a direct integer.
		/// </summary>
		/// <param name="value">The value to append.</param>
		unsafe public void Append(int value)
		{
			Error.ThrowIfError(Module1.CPdfArray_Append(m_pArray, value));
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Append an element that is a direct double.
		/// </summary>
		/// <param name="value">The value to append.</param>
		unsafe public void Append(Double value)
		{
			Error.ThrowIfError(Module1.CPdfArray_Append(m_pArray, value));
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Append an element that is a direct name.
		/// </summary>
		/// <param name="value">The name to append.</param>
		unsafe public void AppendName(string value)
		{
			IntPtr pBytes = Marshal.StringToHGlobalAnsi(value);
			int rV = Module1.CPdfArray_Append(m_pArray, (sbyte*)pBytes.ToPointer());
			// The buffer is freed before the status check, so an error code does not leak it.
			Marshal.FreeHGlobal(pBytes);
			Error.ThrowIfError(rV);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Perform clean-up of this instance.
		/// </summary>
		/// <param name="bVal">
		/// Set to <c>true</c> if called deterministically; set to <c>false</c>
		/// if called non-deterministically.
		/// </param>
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
			// Dispose(true) must run before the finalizer is suppressed so that native release is
			// still attempted.
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
		#region Protected Members/Attributes

		// A pointer to the native CPdfArray being wrapped.
		unsafe protected CPdfArray* m_pArray;
		#endregion
	}
}
