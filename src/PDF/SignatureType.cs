namespace PDF
{
	/// <summary>
	/// Kind of a digital signature (/SubFilter).
	/// </summary>
	public enum SignatureType
	{
		Adbe_pkcs7_detached = 0,
		Adbe_pkcs7_sha1 = 1,
		Adbe_x509_rsa_sha1 = 2,
		ETSI_CAdES_detached = 3
	}
}
