using System;
using System.Runtime.InteropServices;

namespace PDF
{
	/// <summary>
	/// An instance of <see cref="LayoutElement"/> represents a visual block that maps to a
	/// specific region of the parent PDF <see cref="Page"/>.
	/// </summary>
	public partial class LayoutElement : IDisposable
	{
		#region Public Methods
		/// <summary>
		/// Focuses this layout element.
		/// </summary>
		unsafe public void Focus()
		{
			Error.ThrowIfError(Module1.CPdfLayoutElement_Focus(m_pLayoutElement));
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Perform reference equality comparison.
		/// </summary>
		/// <param name="other">an instance of a <see cref="LayoutElement"/>.</param>
		/// <returns>
		///   <c>true</c> if these objects have equal reference semantics; otherwise <c>false</c>.
		/// </returns>
		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public override bool Equals(object other)
		{
			// Comparing exact runtime types means a LayoutElement is never equal to a subclass
			// instance, even when both wrap the same native pointer.
			if (other == null || other.GetType() != GetType())
			{
				GC.KeepAlive(this);
				return false;
			}
			LayoutElement pOther = (LayoutElement)other;

			// Equality means identity of the wrapped native element, so two separate wrappers over
			// one element compare equal.
			bool result = m_pLayoutElement == pOther.m_pLayoutElement;

			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Implements the operator ==.
		/// </summary>
		/// <param name="l">The left.</param>
		/// <param name="r">The right.</param>
		/// <returns>
		/// The result of the operator.
		/// </returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool operator ==(LayoutElement l, LayoutElement r)
		{
			// Casting to object avoids calling this operator again; two nulls are equal, and one
			// null is not.
			if ((object)l == null)
			{
				return (object)r == null;
			}
			return l.Equals(r);
		}

		/// <summary>
		/// Implements the operator !=.
		/// </summary>
		/// <param name="l">The left.</param>
		/// <param name="r">The right.</param>
		/// <returns>
		/// The result of the operator.
		/// </returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool operator !=(LayoutElement l, LayoutElement r)
		{
			// null != null is false, and any null/non-null pair is true.
			if ((object)l == null)
			{
				if ((object)r == null)
				{
					return false;
				}
			}
			else if ((object)r != null)
			{
				return !l.Equals(r);
			}
			return true;
		}
		#endregion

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

		#region Internal Members/Attributes

		// Provides a pointer to the native CPdfLayoutElement instance being wrapped by this managed code wrapper object.
		internal unsafe CPdfLayoutElement* PdfLayoutElement
		{
			get
			{
				return m_pLayoutElement;
			}
		}
		#endregion

		#region Private Members/Attributes
		// A pointer to the native CPdfLayoutElement instance being wrapped by this managed code wrapper object.
		unsafe private CPdfLayoutElement* m_pLayoutElement;
		#endregion
	}
}
