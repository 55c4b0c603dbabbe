using System;
using System.Runtime.InteropServices;

namespace PDF
{
    public abstract partial class Environment
    {
        /// <summary>
        /// Creates the native environment. <c>Module.Startup</c> must have run.
        /// </summary>
        /// <param name="eventHandling">If set, scripts and events of the documents reach this host through an
        /// event handler</param>
        /// <param name="editor">The initial value of <c>IsEditor</c></param>
        protected unsafe Environment([MarshalAs(UnmanagedType.U1)] bool eventHandling, [MarshalAs(UnmanagedType.U1)] bool editor)
        {
            CPdfEnvironment* environment;
            Error.ThrowIfError(NativeMethods._CreateEnvironment(this, &environment));
            m_pEnvironment = environment;
            if (eventHandling)
            {
                CPdfEventHandler* eventHandler;
                Error.ThrowIfError(Module1.CreateEventHandlerDefault(this, null, false, &eventHandler));
                m_pEventHandler = eventHandler;
            }
            m_editor = editor;
        }

        internal unsafe CPdfEventHandler* PdfEventHandler()
        {
            return m_pEventHandler;
        }

        private unsafe void _FreeEnvironment()
        {
            if (m_pEventHandler != null)
            {
                NativeMethods._ReleaseEventHandler(m_pEventHandler);
                m_pEventHandler = null;
            }
            if (m_pEnvironment != null)
            {
                NativeMethods._ReleaseEnvironment(m_pEnvironment);
                m_pEnvironment = null;
            }
        }
    }
}
