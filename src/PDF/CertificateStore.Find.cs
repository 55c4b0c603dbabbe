using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace PDF
{
	internal partial class CertificateStore
	{
		/// <summary>
		/// Finds a certificate in one system store by subject, the distinguished name that
		/// <paramref name="subject"/> holds.
		/// </summary>
		/// <param name="privateKeyRequired">set to true if the certificate must come with a private key.</param>
		/// <param name="result">If not <c>null</c>, receives the native certificate found; left as it is when
		/// none is found.</param>
		/// <returns>-997 if the store cannot be opened; <c>0</c> otherwise.</returns>
		internal static unsafe int FindCertificateBySubject(StoreName storeName, StoreLocation storeLocation, CPdfCertificateName* subject, bool privateKeyRequired, IPdfCancellationSignal* cancellationSignal, CPdfCertificateImpl** result)
		{
			using (var store = new X509Store(storeName, storeLocation))
			{
				try
				{
					store.Open(OpenFlags.ReadOnly);
				}
				catch (CryptographicException)
				{
					return -997;
				}
				foreach (X509Certificate2 certificate in store.Certificates.Find(X509FindType.FindBySubjectDistinguishedName, Module1.StateOf<string>(subject), false))
				{
					if (privateKeyRequired && !certificate.HasPrivateKey)
					{
						continue;
					}
					if (result != null)
					{
						*result = Module1.NativeOf<CPdfCertificateImpl>(certificate);
					}
					return 0;
				}
			}
			return 0;
		}
	}
}
