namespace PDF
{
  	/// <summary>
	/// Hash algorithm used in digital signatures.
	/// </summary>
	public enum DigestAlgorithm
	{
		/// <summary>
		/// Undefined.
		/// </summary>
		Unknown = 0x0000,

		/// <summary>
		/// SHA1 - Signature is 20 bytes long.
		/// </summary>
		SHA1 = 0x0001,

		/// <summary>
		/// SHA256 - Signature is 32 bytes long. (recommended)
		/// </summary>
		SHA256 = 0x0002,

		/// <summary>
		/// SHA384 - Signature is 48 bytes long.
		/// </summary>
		SHA384 = 0x0004,

		/// <summary>
		/// SHA512 - Signature is 64 bytes long.
		/// </summary>
		SHA512 = 0x0008,

		/// <summary>
		/// RIPEMD160 - Signature is 20 bytes long.
		/// </summary>
		RIPEMD160 = 0x0010,

		/// <summary>
		/// MD2 - Signature is 16 bytes long.
		/// </summary>
		MD2 = 0x0020,

		/// <summary>
		/// MD4 - Signature is 16 bytes long.
		/// </summary>
		MD4 = 0x0040,

		/// <summary>
		/// MD5 - Signature is 16 bytes long.
		/// </summary>
		MD5 = 0x0080,

		/// <summary>
		/// MDC2 - Signature is 16 bytes long.
		/// </summary>
		MDC2 = 0x0100,

		/// <summary>
		/// SHA - Signature is 20 bytes long.
		/// </summary>
		SHA = 0x0200,
        
        /// <summary>
		/// GOSTR3411_94 - Signature is 32 bytes long.
		/// </summary>
		GostR3411_94 = 0x0400
        
	}

}
