using System;

namespace PDF
{
	public partial class Destination
	{
		/// <summary>
		/// Wraps a native destination; the wrapper owns one reference to it.
		/// </summary>
		internal unsafe Destination(CPdfDestination* destination)
		{
			m_pDestination = destination;
		}

		private unsafe void DisposeMemoryManaged_m_pDestination()
		{
			if (m_pDestination != null)
			{
				Module1.Release(m_pDestination);
				m_pDestination = null;
			}
		}
	}
}
