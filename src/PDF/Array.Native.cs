/*
 * Releases the native array on disposal and clears the pointer.
 */
using System;

namespace PDF
{
	public partial class Array
	{
		unsafe private void OnDispose()
		{
			Module1.Release(m_pArray);
			m_pArray = null;
		}
	}
}
