using System;

namespace PDF
{
    public partial class Signature
    {
        unsafe internal Signature(CPdfSignature* signature)
        {
            m_pSignature = signature;
        }

        /// <summary>
        /// Releases the native signature once; a second call finds nothing to release.
        /// </summary>
        unsafe private void ReleaseUnmanaged()
        {
            if (m_pSignature != null)
            {
                Module1.Release(m_pSignature);
                m_pSignature = null;
            }
        }
    }
}
