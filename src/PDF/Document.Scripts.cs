using System;

namespace PDF
{
	public partial class Document
	{
		/// <summary>
		/// Evaluates a script; its host calls reach the document's environment.
		/// </summary>
		/// <param name="script">Script to be evaluated</param>
		/// <param name="mimeType">Media type of the script</param>
		public unsafe void EvaluateScript(string script, string mimeType)
		{
			Error.ThrowIfError(NativeMethods._EvaluateScript(null, m_pDocument, script, mimeType));
			GC.KeepAlive(this);
		}
	}
}
