/*
 * Managed wrappers around native signing objects. Certificate and TimeStamp store a native pointer
 * along with the Signature they belong to, and that reference keeps the Signature reachable for as
 * long as they are. Signature wraps a native signature, reads its permission bits, and frees
 * native resources through ReleaseUnmanaged on Dispose or finalization.
 */
using System;
using System.Runtime.ExceptionServices;

namespace PDF
{
    /// <summary>
    /// PDF ファイルの署名に使用する証明書を扱うためのクラス
    /// </summary>
    public class Certificate
    {
        private Signature mSignature = null;

        unsafe private CPdfCertificate* m_pCertificate = null;

        /// <summary>
        /// No checks: both arguments are stored exactly as given.
        /// </summary>
        unsafe public Certificate( Signature signature, CPdfCertificate* certificate )
        {
            mSignature = signature;
            m_pCertificate = certificate;
        }
    }

    public class TimeStamp
    {
        private Signature mSignature = null;

        unsafe private CPdfTimeStamp * m_pTimeStamp = null;

        unsafe public TimeStamp( Signature signature, CPdfTimeStamp * timestamp )
        {
            mSignature = signature;
            m_pTimeStamp = timestamp;
        }
    }

    /// <summary>
    /// 署名データを表すためのクラス
    /// </summary>
    public partial class Signature
        : IDisposable
    {
        unsafe private CPdfSignature* m_pSignature = null;

        /// <summary>
        /// Builds a new wrapper on every call; wrappers are not reused per pointer.
        /// </summary>
        unsafe static public Signature Create(CPdfSignature* signature)
        {
            return new Signature(signature);
        }

        #region IDisposable メンバ

        ~Signature()
        {
            Dispose(false);
        }

        /// <summary>
        /// リソースを解放する
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// リソースを解放する
        /// </summary>
        /// <param name="disposing">マネージリソースも解放するときにTrue、アンマネージリソースのみを解放するときにはFalse</param>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // The disposing flag is not checked; both paths only call ReleaseUnmanaged.
            ReleaseUnmanaged();
        }

        #endregion
        /// <summary>
        /// 付与された署名の権限
        /// </summary>
        unsafe public Permissions Permissions
        {
            get
            {
                UInt64 permissions = 0;
                // The initial 0 is always overwritten. The native value is cast straight to the
                // Permissions enum, so bits without a named member are kept as they are.
                permissions = Module1.CPdfSignature_GetPermissions(m_pSignature);
                GC.KeepAlive(this);
                return (Permissions)permissions;
            }
        }

    }
}
