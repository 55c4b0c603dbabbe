namespace PDF
{
	/// <summary>
	/// Public key algorithm of a digital signature.
	/// </summary>
	public enum EncryptAlgorithm
	{
		RSA = 0,
		DSA = 1,
		ECDSA = 2
	}
}
