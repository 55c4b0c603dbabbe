using System.Runtime.InteropServices;
using System;
using System.Security.Cryptography.X509Certificates;

namespace PDF
{
	/// <summary>
	/// Managed wrapper class that manages memory for the <see cref="CPdfCertificateStore"/> used to search
	/// for certificates present on the system.
	/// </summary>
	internal partial class CertificateStore : IDisposable
	{
		#region Public Static Members/Attributes
		public static CertificateStore Singleton {
			get
			{
				// The lazy creation is not locked, so two threads racing here can each build a
				// store and one instance is lost.
				if (m_Singleton == null)
				{
					m_Singleton = new CertificateStore();
				}
				return m_Singleton;
			}
		}
		#endregion

		#region Internal Members/Attributes
		/// <summary>
		/// Gets a pointer to the native certificate store to allow subsidiary classes
		/// to operate on the <see cref="CPdfCertificateStore"/> instance.
		/// </summary>
		public unsafe CPdfCertificateStore* Instance
		{
			get
			{
				return m_pStore;
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Finds the certificate in the <see cref="StoreName"/> by subject, searching the
		/// current user's store and then the local machine's store.
		/// </summary>
		/// <param name="storeName">identifies one of the system certificate stores.</param>
		/// <param name="subject">the subject to search for.</param>
		/// <param name="privateKeyRequired">set to true if the found <see cref="CPdfCertificateImpl"/>
		/// should include a private key; set to false otherwise.</param>
		/// <param name="cancellationSignal">The cancellation signal.</param>
		/// <param name="result">If <c>null</c> validates presence of certificate; otherwise allocates result.</param>
		/// <returns>a platform error if an error occurs; <c>0</c> otherwise.</returns>
		unsafe private int FindCertificateBySubject(
			StoreName storeName,
			CPdfCertificateName* subject,
			[MarshalAs(UnmanagedType.U1)]
			bool privateKeyRequired,
			IPdfCancellationSignal* cancellationSignal,
			CPdfCertificateImpl** result)
		{
			int rV = FindCertificateBySubject(storeName, StoreLocation.CurrentUser,
				subject, privateKeyRequired, cancellationSignal, result);
			if (0 != rV)
			{
				return rV;
			}

			// When the caller wants the certificate itself, the search stops at CurrentUser even
			// if nothing was found there; only a presence check also tries LocalMachine.
			if (result != null)
			{
				return 0;
			}

			// Search the CurrentUser store before the LocalMachine store.
			return FindCertificateBySubject(storeName, StoreLocation.LocalMachine,
				subject, privateKeyRequired, cancellationSignal, null);
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Finds a certificate by subject, searching the system certificate stores in turn.
		/// </summary>
		/// <param name="subject">The subject.</param>
		/// <param name="privateKeyRequired">if set to <c>true</c> [private key required].</param>
		/// <param name="cancellationSignal">The cancellation signal.</param>
		/// <param name="result">The result.</param>
		/// <returns>a platform error if an error occurs; <c>0</c> otherwise.</returns>
		public unsafe int FindCertificateBySubject(
			CPdfCertificateName* subject,
			[MarshalAs(UnmanagedType.U1)]
			bool privateKeyRequired,
			IPdfCancellationSignal* cancellationSignal,
			CPdfCertificateImpl** result)
		{
			int rV;
			// A private key is only looked for in the personal (My) stores, first for the current
			// user and then, for presence checks only, for the local machine.
			if (privateKeyRequired)
			{
				rV = FindCertificateBySubject(
					StoreName.My, StoreLocation.CurrentUser, subject, true,
					cancellationSignal, result);
				if (0 != rV)
				{
					return rV;
				}
				else if (result != null)
				{
					return 0;
				}
				return FindCertificateBySubject(
						StoreName.My, StoreLocation.LocalMachine, subject, true,
						cancellationSignal, null);
			}
			// Public-only lookups start with the Root store for the current user.
			rV = FindCertificateBySubject(
				StoreName.Root, StoreLocation.CurrentUser, subject, false,
				cancellationSignal, result);
			if (0 != rV)
			{
				return rV;
			}
			else if (result == null)
			{
				rV = FindCertificateBySubject(
						StoreName.Root, StoreLocation.LocalMachine, subject,
						false, cancellationSignal, null);
			}

			if (rV != 0)
			{
				return rV;
			}

			if (result == null)
			{
				return rV;
			}

			// From here on each store is tried only while *result is still null, in this order:
			// My, TrustedPeople, TrustedPublisher, CertificateAuthority, all for the current user.
			if (null == *result)
			{
				rV = FindCertificateBySubject(
					StoreName.My, StoreLocation.CurrentUser, subject, false,
					cancellationSignal, result);
				if (0 != rV)
				{
					return rV;
				}
			}

			rV = 0;

			if (null == *result)
			{
				rV = FindCertificateBySubject(
					StoreName.TrustedPeople, StoreLocation.CurrentUser, subject,
					false, cancellationSignal, result);
				if (0 != rV)
				{
					return rV;
				}
			}

			rV = 0;

			if (null == *result)
			{
				rV = FindCertificateBySubject(
					StoreName.TrustedPublisher, StoreLocation.CurrentUser,
					subject, false, cancellationSignal, result);
				if (0 != rV)
				{
					return rV;
				}
			}

			rV = 0;

			if (null == *result)
			{
				// This is the last store searched; its status is returned as is, even when nothing
				// was found.
				return FindCertificateBySubject(
					StoreName.CertificateAuthority, StoreLocation.CurrentUser,
					subject, false, cancellationSignal, result);
			}

			return rV;
		}
		#endregion

		#region Disposable Pattern Members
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
		#endregion

		#region Private Members/Attributes
		// The shared CertificateStore instance.
		static CertificateStore m_Singleton;

		// A pointer to the native CPdfCertificateStore referenced
		// by this object.
		unsafe CPdfCertificateStore* m_pStore;
		#endregion
	}
}
