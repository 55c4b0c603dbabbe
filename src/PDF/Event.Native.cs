using System;

namespace PDF
{
	public partial class Event
	{
		/// <summary>
		/// Attaches the native event: a QueueJob slot holding this event's GCHandle, through which the
		/// document's queue reaches <c>OnResult</c>.
		/// </summary>
		unsafe private Event(QueueJob* job)
		{
			m_event = (CPdfEvent*)Module1.SetEventTarget(job, this);
		}

		unsafe private void ReleaseUnmanaged()
		{
			if (m_event != null)
			{
				Module1.FreeEventTargetHandle((QueueJob*)m_event);
				Module1.delete(m_event, 8UL);
				m_event = null;
			}
		}
	}
}
