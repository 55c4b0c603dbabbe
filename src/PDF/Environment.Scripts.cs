using System;

namespace PDF
{
    public abstract partial class Environment
    {
        /// <summary>
        /// Evaluates a script in <paramref name="document"/>; its host calls reach this environment.
        /// </summary>
        public unsafe void EvaluateScript(Document document, string script, string mimeType)
        {
            Error.ThrowIfError(NativeMethods._EvaluateScript(m_pEnvironment, document.PdfDocument(), script, mimeType));
            GC.KeepAlive(document);
            GC.KeepAlive(this);
        }
    }
}
