using System;
using System.Runtime.InteropServices;

namespace PDF
{
	/// <summary>
	/// Base class for all PDF host events.
	/// </summary>
    /// <remarks>
    /// Remarks:
    /// ALB and VBA only.
    /// </remarks>
	public class HostEventArgs : EventArgs
	{
		/// <summary>
		/// Marks the event as handled.
		/// </summary>
		/// <remarks>By default the PDF host positive <br/>
		/// value usually produces the PDF host standard <br/>
		/// alerts and dialogs indicating problems <br/>
		/// with a document and requiring user's attention.
		/// <br/>
		/// However, such alerts may <br/>
		/// be undesirable if you are handling the error <br/>
		/// in the script countinue. <br/>
		/// <br/>
		/// To let the PDF host know that you already handled the event,<br/>
		/// set Handled property of this event.<br/>
		/// In the case of terrminating error if you mark the result <br/>
		/// as handled it may result in an infinite loop.<br/>
		/// <br/>
		/// If this flag is set inside the ConsoleWrite event handler, <br/>
		/// the PDF host will not echo any output to the console.</remarks>
		public bool Handled
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return mHandled;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set 
			{
				mHandled = value;
			}
		}

		/// <summary>
		/// Constructor for HostEventArgs.
		/// </summary>
		public HostEventArgs()
		{
			mHandled = false;
		}

		private bool mHandled;
	}

	/// <summary>
	/// Event arguments provided to ConsoleWriteCallback.
	/// </summary>
	/// <remarks>
	/// ALB and VBA only
	/// </remarks>
	public class ConsoleWriteEventArgs : HostEventArgs
	{
		/// <summary>
		/// Constructor for ConsoleWriteEventArgs.
		/// </summary>
		public ConsoleWriteEventArgs(string text)
		{
			mText = text;
		}
		
		/// <summary>
		/// Textual output.
		/// </summary>
		public string Text { get { return mText; } }

		private string mText;
	}

	/// <summary>
	/// Event arguments provided to BeepCallback.
	/// </summary>
	/// <remarks>
	/// ALB and VBA only
	/// </remarks>
	public class BeepEventArgs : HostEventArgs
	{
		/// <summary>
		/// Constructor for BeepEventArgs.
		/// </summary>
		public BeepEventArgs(BeepType type)
		{
			mType = type;
		}
		
		/// <summary>
		/// Type of the beep.
		/// </summary>
		public BeepType Type {get { return mType; } }

		private BeepType mType;
	}

	/// <summary>
	/// Event arguments provided to AlertCallback.
	/// </summary>
	/// <remarks>
	/// ALB and VBA only
	/// </remarks>
	public class AlertEventArgs : HostEventArgs
	{
		/// <summary>
		/// Constructor for AlertEventArgs.
		/// </summary>
		public AlertEventArgs(string message, AlertIcon icon, AlertType type, string title)
		{
			// Result is not taken from the constructor and starts at Cancel until a handler sets
			// it.
			mMessage = message;
			mIcon = icon;
			mType = type;
			mTitle = title;
		}

		/// <summary>
		/// Reply informs the PDF host what option did user choose for alert dialog..
		/// </summary>
		///  <remarks>
		/// Default value for reply is RESULT_CANCEL.
		/// </remarks>
		public AlertResult Result
		{
			get { return mResult; }
			set { mResult = value; }
		}

		/// <summary>
		/// Text of the message.
		/// </summary>
		public string Message
		{
			get { return mMessage; }
		}

		/// <summary>
		/// Title of the message.
		/// </summary>
		public string Title
		{
			get { return mTitle; }
		}

		/// <summary>
		/// Icon to be displayed in the alert dialog.
		/// </summary>
		public AlertIcon Icon
		{
			get { return mIcon; }
		}

		/// <summary>
		/// Options available for the alert dialog.
		/// </summary>
		public AlertType Type
		{
			get { return mType; }
		}

		private string mMessage;
		private AlertIcon mIcon;
		private AlertType mType;
		private string mTitle;
		private AlertResult mResult = AlertResult.Cancel;
	}

	/// <summary>
	/// Event arguments provided to CannotSaveWritableCallback.
	/// </summary>
	/// <remarks>
	/// ALB and VBA only
	/// </remarks>
	public class CannotSaveWritableEventArgs : HostEventArgs
	{
	}

	/// <summary>
	/// Event arguments provided to ActionCallback.
	/// </summary>
	/// <remarks>
	/// ALB and VBA only
	/// </remarks>
	public class ActionEventArgs : HostEventArgs
	{
		/// <summary>
		/// Constructor for ActionEventArgs.
		/// </summary>
		public ActionEventArgs(Action action)
		{
			mAction = action;
		}
		
		/// <summary>
		/// Type of the action.
		/// </summary>
		public Action Action { get { return mAction; } }

		private Action mAction;
	}

	/// <summary>
	/// Event arguments provided to EditWidgetCallback.
	/// </summary>
	public class EditWidgetEventArgs : HostEventArgs
	{
		/// <summary>
		/// Constructor for EditWidgetEventArgs.
		/// </summary>
		public EditWidgetEventArgs(int page, ObjectId widget)
		{
			// Page is zero-based.
			mPage = page;
			mWidget = widget;
		}
		
		/// <summary>
		/// Zero-based number of the page on which the widget is located.
		/// </summary>
		public int Page { get { return mPage; } }
		/// <summary>
		/// Unique identifier of the form field.
		/// </summary>
		public ObjectId WidgetId { get { return mWidget; } }

		private ObjectId mWidget;
		private int mPage;
	}

	/// <summary>
	/// Event arguments provided to GoToPageCallback.
	/// </summary>
	/// <remarks>
	/// ALB and VBA only
	/// </remarks>
	public class GoToPageEventArgs : HostEventArgs
	{
		/// <summary>
		/// Constructor for GoToPageEventArgs.
		/// </summary>
		public GoToPageEventArgs(int page)
		{
			mPage = page;
		}

		/// <summary>
		/// Zero-based number of the page to scroll to.
		/// </summary>
		public int Page { get { return mPage; } }

		private int mPage;
	}

	/// <summary>
	/// Event arguments provided to PrintCallback.
	/// </summary>
	/// <remarks>
	/// ALB and VBA only
	/// </remarks>
	public class PrintEventArgs : HostEventArgs
	{
		/// <summary>
		/// Constructor for PrintEventArgs.
		/// </summary>
		public PrintEventArgs([MarshalAs(UnmanagedType.U1)] bool printDlgBox, int startPage, int endPage,
			[MarshalAs(UnmanagedType.U1)] bool cancelDlgBox, [MarshalAs(UnmanagedType.U1)] bool fitPage,  [MarshalAs(UnmanagedType.U1)] bool printAsImage,
			[MarshalAs(UnmanagedType.U1)] bool reverseOrder, [MarshalAs(UnmanagedType.U1)] bool printAnnotations)
		{
			mPrintDlgBox = printDlgBox;
			mStartPage = startPage;
			mEndPage = endPage;
			mCancelDlgBox = cancelDlgBox;
			mFitPage = fitPage;
			mPrintAsImage = printAsImage;
			mReverseOrder = reverseOrder;
			mPrintAnnotations = printAnnotations;
		}

		/// <summary>
		/// Whether the print dialog box is shown.
		/// </summary>
		public bool PrintDlgBox { get { return mPrintDlgBox; } }
		/// <summary>
		/// Whether a dialog box lets the user cancel the printing.
		/// </summary>
		public bool CancelDlgBox { get { return mCancelDlgBox; } }
		/// <summary>
		/// Whether pages are shrunk to fit the printable area.
		/// </summary>
		public bool FitPage { get { return mFitPage; } }
		/// <summary>
		/// Whether pages are printed as images.
		/// </summary>
		public bool PrintAsImage { get { return mPrintAsImage; } }
		/// <summary>
		/// Whether pages are printed in reverse order.
		/// </summary>
		public bool ReverseOrder { get { return mReverseOrder; } }
		/// <summary>
		/// Whether annotations are printed.
		/// </summary>
		public bool PrintAnnotations { get { return mPrintAnnotations; } }
		/// <summary>
		/// Zero-based number of the first page to print.
		/// </summary>
		public int StartPage { get { return mStartPage; } }
		/// <summary>
		/// Zero-based number of the last page to print.
		/// </summary>
		public int EndPage { get { return mEndPage; } }

		private bool mPrintDlgBox;
		private bool mCancelDlgBox;
		private bool mFitPage;
		private bool mPrintAsImage;
		private bool mReverseOrder;
		private bool mPrintAnnotations;
		private int mStartPage;
		private int mEndPage;
	}
}
