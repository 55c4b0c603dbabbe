using System;
using static Module1;

namespace PDF
{
    public partial class ActionSequence
    {
        /// <summary>
        /// An empty sequence of actions for the document.
        /// </summary>
        public unsafe ActionSequence(Document document)
        {
            mDocument = document;
            // 24 bytes, as DisposeMemoryManaged_m_pActionSequence frees them.
            m_pActionSequence = CPdfActionSequence_Construct((CPdfActionSequence*)@new(24));
            GC.KeepAlive(this);
        }

        /// <summary>
        /// One action that runs the actions of the sequence in order; null for an empty sequence.
        /// </summary>
        internal unsafe Action CreateCompositeAction(Document document)
        {
            Action action = Action.Create(CPdfActionSequence_CreateCompositeAction(m_pActionSequence, document.PdfDocument()));
            GC.KeepAlive(document);
            GC.KeepAlive(this);
            return action;
        }
    }
}
