using System;
using System.Runtime.InteropServices;

namespace PDF
{
	/// <summary>
	/// Actions are used to intercept interactive events and to provide specific actions.
	/// This is the base class for each action.
	/// </summary>
	public unsafe partial class Action : IDisposable
	{
		~Action()
		{
			Dispose( false );
		}

		/// http://msdn.microsoft.com/en-us/library/b1yfkh5e%28v=VS.100%29.aspx
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose( [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing )
		{
			DisposeMemoryManaged_m_pAction();
		}

		public void Dispose()
		{
			Dispose( true );
			// Native memory has been released, so finalization would only repeat the work.
			GC.SuppressFinalize( this );

			GC.KeepAlive(this);
		}

		/// <summary>
		/// Exposes the raw pointer without transferring ownership; it stays valid only while this
		/// wrapper is alive and undisposed.
		/// </summary>
		public CPdfAction* PdfAction { get { return m_pAction; } }

		public void CheckType(CPdfAction.TType type)
		{
		}

		/// <summary>
		/// Owned native action, released by DisposeMemoryManaged_m_pAction when disposed or
		/// finalized; subclasses pass it up through the base constructor.
		/// </summary>
		protected CPdfAction* m_pAction;
	}

	/// <summary>
	/// This action solicits navigation to a uniform resource identifier (URI), presumably on the World Wide Web.
	/// </summary>
	public class ActionURI : Action
	{
		public unsafe ActionURI(CPdfAction* action) : base(action)
		{
		}
	}

	/// <summary>
	/// This action goes to a specified destination (within the current document).
	/// </summary>
	public class ActionGoTo : Action
	{
		public unsafe ActionGoTo(CPdfAction* action) : base(action)
		{
		}

		/// <summary>
		/// The destination of the action, a new wrapper on each call; null when it has none.
		/// </summary>
		public unsafe Destination Destination
		{
			get
			{
				CPdfDestination* destination = Module1.CPdfActionGoTo_GetDestination(m_pAction);
				Destination result = destination != null ? new Destination(destination) : null;
				GC.KeepAlive(this);
				return result;
			}
		}
 	}

	/// <summary>
	/// The action executes a JavaScript script.
	/// </summary>
	public class ActionJS : Action
	{
		public unsafe ActionJS(CPdfAction* action) : base(action)
		{
		}
	}

	/// <summary>
	/// using the action, it is possible to control the viewing software, causing it to perform standard operations such as printing the document.
	/// </summary>
	public class ActionNamed : Action
	{
		public unsafe ActionNamed(CPdfAction* action) : base(action)
		{
		}
	}

	/// <summary>
	/// This action shall go to a destination in another document.
	/// </summary>
	public class ActionGoToRemote : Action
	{
		public unsafe ActionGoToRemote(CPdfAction* action) : base(action)
		{
		}
	}

	/// <summary>
	/// An ActionResetForm is an action that resets form fields to default values.
	/// </summary>
	public class ActionResetForm : Action
	{
		public unsafe ActionResetForm(CPdfAction* action) : base(action)
		{
		}
	}

	/// <summary>
	/// An ActionLaunch represents an action that launches an application or opens or prints a document.
	/// </summary>
	public class ActionLaunch : Action
	{
		public unsafe ActionLaunch(CPdfAction* action) : base(action)
		{
			CPdfDocument* document;
			CPdfFileSpecification* fileSpecification = Module1.CPdfActionLaunch_GetFileSpecification(action, &document);
			if (fileSpecification != null)
				m_pFileSpecification = FileSpecification.Create(document, fileSpecification);
		}

		/// <summary>
		/// Returns the cached wrapper field as it stands, with no native call.
		/// </summary>
		public FileSpecification FileSpecification { get { return m_pFileSpecification; } }

		private FileSpecification m_pFileSpecification;
	}
}
