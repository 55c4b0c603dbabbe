using System;

namespace PDF
{
	public unsafe partial class Action
	{
		/// <summary>
		/// Wraps a native action; the wrapper owns one reference to it.
		/// </summary>
		public Action(CPdfAction* action)
		{
			m_pAction = action;
		}

		/// <summary>
		/// Wraps a native action as the subclass of its type; null for a null action.
		/// </summary>
		internal static Action Create(CPdfAction* action)
		{
			if (action == null)
				return null;
			switch (Module1.CPdfAction_GetType(action))
			{
				case CPdfAction.TType.URI: return new ActionURI(action);
				case CPdfAction.TType.GoTo: return new ActionGoTo(action);
				case CPdfAction.TType.JavaScript: return new ActionJS(action);
				case CPdfAction.TType.Named: return new ActionNamed(action);
				case CPdfAction.TType.GoToR: return new ActionGoToRemote(action);
				case CPdfAction.TType.ResetForm: return new ActionResetForm(action);
				case CPdfAction.TType.Launch: return new ActionLaunch(action);
				default: return new Action(action);
			}
		}

		private void DisposeMemoryManaged_m_pAction()
		{
			if (m_pAction != null)
			{
				Module1.Release(m_pAction);
				m_pAction = null;
			}
		}
	}
}
