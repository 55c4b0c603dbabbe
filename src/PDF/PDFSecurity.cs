using System;
using System.Security.Cryptography.X509Certificates;

namespace PDF
{
  	/// <summary>
	/// Possible return values from the certificate verification function.
	/// </summary>
	public enum CertificateStatus
	{
		/// <summary>
		/// Unknown result.
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// This certificate is OK.
		/// </summary>
		OK = 1, 

		/// <summary>
		/// This certificate has unexpected error.
		/// </summary>
		Unexpected = 2, 

		/// <summary>
		/// This certificate has untrusted issuer.
		/// </summary>
		UnknownCA = 3, 

		/// <summary>
		/// This certificate has an invalid time.
		/// </summary>
		TimeInvalid = 4, 

		/// <summary>
		/// This certificate is not valid.
		/// </summary>
		Invalid = 5, 

		/// <summary>
		/// This certificate has been revoked.
		/// </summary>
		Revoked = 6, 

		/// <summary>
		/// This certificate does not have a valid purpose.
		/// </summary>
		InvalidPurpose = 7, 

		/// <summary>
		/// This certificate has an invalid signature.
		/// </summary>
		SignatureFailure = 8, 

		/// <summary>
		/// This certificate has a CRL error.
		/// </summary>
		CrlError = 9, 

		/// <summary>
		/// This certificate is not trusted.
		/// </summary>
		NotTrusted = 10
	}

	/// <summary>
	/// Certificate key usages.
	/// </summary>
	public enum CertificateKeyUsages
	{
		/// <summary>
		/// None.
		/// </summary>
		None = 0x0000,

		/// <summary>
		/// Digital signature.
		/// </summary>
		DigitalSignature = 0x0001,
		
		/// <summary>
		/// Non repudiation.
		/// </summary>
		NonRepudiation = 0x0002,

		/// <summary>
		/// Key encipherment.
		/// </summary>
		KeyEncipherment = 0x0004,

		/// <summary>
		/// Data encipherment.
		/// </summary>
		DataEncipherment = 0x0008,

		/// <summary>
		/// Key agreement.
		/// </summary>
		KeyAgreement = 0x0010,

		/// <summary>
		/// Certificate sign.
		/// </summary>
		KeyCertSign= 0x0020,

		/// <summary>
		/// Certificat revocation.
		/// </summary>
		CrlSign = 0x0040,

		/// <summary>
		/// Encipher only.
		/// </summary>
		EncipherOnly = 0x0080,

		/// <summary>
		/// Decipher only.
		/// </summary>
		DecipherOnly = 0x0100
	}

	/// <summary>
	/// Certificate extended key usages.
	/// </summary>
	public enum CertificateXKeyUsages
	{
		/// <summary>
		/// None.
		/// </summary>
		None = 0x0000,

		/// <summary>
		/// Server authentication.
		/// </summary>
		ServerAuth = 0x0001, 
		
		/// <summary>
		/// Client authentication.
		/// </summary>
		ClientAuth = 0x0002, 

		/// <summary>
		/// E-mail protection.
		/// </summary>
		EmailProtection = 0x0004,

		/// <summary>
		/// Code signing.
		/// </summary>
		CodeSign = 0x0008,

		/// <summary>
		/// SGC
		/// </summary>
		SGC = 0x0010, 

		/// <summary>
		/// OCSP signing
		/// </summary>
		OCSPSign = 0x0020, 
		
		/// <summary>
		/// Timestamping
		/// </summary>
		Timestamp = 0x0040,

		/// <summary>
		/// DVCS
		/// </summary> 	
		DVCS = 0x0080
	}
	
	/// <summary>
	/// Certificate's basic constraints.
	/// </summary> 
	public struct CertificateBasicConstraints
	{
		/// <summary>
		/// Test to determine whether or not the path can be used.
		/// </summary>
		public bool CA;

		/// <summary>
		/// Interpretation varies with CA flag.
		/// </summary> 
		public int PathLen;
	}

	/// <summary>
	/// An intermediary class that transmits image compression options from .NET to C++.
	/// </summary>
	public struct CompressionOptions {

		/// <summary>
		/// Set to Quality of Jpeg compress, between 1 and 100.
		/// Default is null, indicating that images should be compressed in
		/// their original format.
		/// </summary>
		public Nullable<int> JpegQuality;

		/// <summary>
		/// The maximum Dpi of image after compression.
		/// Default is null, indicating no adjustment to resolution.
		/// </summary>
		public Nullable<double> MaxImageDPI;
	}
	
	/// <summary>
	/// Determines how encryption is done on a document
	/// </summary>
	public enum CryptMethod
	{
		/// <summary>
		/// No Encryption.
		/// </summary>
		None = 1,      

		/// <summary>
		/// Use RC4 Encryption method defined in PDF 1.4.
		/// </summary>        
		V2 = 2,

		/// <summary>
		/// Use AESV2 Encryption method defined in PDF 1.5.
		/// </summary>        
		AESV2= 3,

		/// <summary>
		/// Use AESV3 Encryption method defined in PDF 2
		/// </summary>        
		AESV3= 4
	}
}
