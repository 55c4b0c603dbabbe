using System;

namespace PDF
{
    public partial class SecurityHandler
    {
        /// <summary>
        /// Releases the native security handler once; a second call finds nothing to release.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            if (m_pSecurityHandler != null)
            {
                Module1.Release(m_pSecurityHandler);
                m_pSecurityHandler = null;
            }
        }
    }
}
