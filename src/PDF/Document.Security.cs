using System;
using System.Collections.Generic;

namespace PDF
{
	public partial class Document
	{
		/// <summary>
		/// Returns the signatures of the document, one for each signed signature field. The caller disposes them.
		/// </summary>
		public unsafe IReadOnlyList<Signature> Signatures
		{
			get
			{
				var signatures = new List<Signature>();
				ulong count = NativeMethods._PdfSignatureCount(m_pDocument);
				for (ulong i = 0; i < count; i++)
				{
					signatures.Add(Signature.Create(NativeMethods._PdfSignature(m_pDocument, i)));
				}
				GC.KeepAlive(this);
				return signatures;
			}
		}

		private unsafe int SetPasswordInternal(string password)
		{
			int err = NativeMethods._PdfSetPassword(m_pDocument, password);
			mContainsXFA = NativeMethods._PdfContainsXFA(m_pDocument);
			GC.KeepAlive(this);
			return err;
		}
	}
}
