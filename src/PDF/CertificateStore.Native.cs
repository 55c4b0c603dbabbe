namespace PDF
{
	internal partial class CertificateStore
	{
		/// <summary>
		/// Creates the native store, a GCHandle slot holding this store, through which the native
		/// core searches for certificates.
		/// </summary>
		private unsafe CertificateStore()
		{
			PathSpec* store = Module1.AllocCertificateStoreHandle((PathSpec*)Module1.@new(8));
			Module1.SetCertificateStore(store, this);
			m_pStore = (CPdfCertificateStore*)store;
		}

		private unsafe void OnDispose()
		{
			if (m_pStore != null)
			{
				Module1.FreeCertificateStoreHandle((PathSpec*)m_pStore);
				Module1.delete(m_pStore, 8UL);
				m_pStore = null;
			}
		}
	}
}
