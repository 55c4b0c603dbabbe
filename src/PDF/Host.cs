/*
 * Routes notifications from the PDF engine to user-interface handlers. Each internal On* method
 * packs its arguments into an event-args object inside a private IAction and passes that action to
 * RunOnUIThread, which the subclass implements. When the action runs, it reads the matching public
 * delegate field at that moment and invokes it with the host as sender. OnAlert reads the
 * handler's answer straight after RunOnUIThread returns, so that answer reaches the caller only if
 * the action has already run. The two event-processing notifications skip RunOnUIThread and fire
 * directly on the calling thread.
 */
using System;
using System.Runtime.InteropServices;

namespace PDF
{
    public abstract class Host
    {
        /// <summary>
        /// These are public delegate fields, not events, so any holder can assign, replace or
        /// invoke them. Each one is read when its action runs, not when the action is created.
        /// </summary>
        public EventHandler<ConsoleWriteEventArgs> ConsoleWrite;
        public EventHandler<BeepEventArgs> Beep;
        public EventHandler<AlertEventArgs> Alert;
        public EventHandler Print;
        public EventHandler<ActionEventArgs> Exec;
        public EventHandler<EditWidgetEventArgs> EditWidget;
        public EventHandler<GoToPageEventArgs> GoToPage;
        public EventHandler EventProcessingStarted;
        public EventHandler EventProcessingEnded;
        public EventHandler<CannotSaveWritableEventArgs> CannotSaveWritable;

        /// <summary>
        /// Implementations decide where and when action.Run executes. OnAlert relies on the action
        /// having run before this returns.
        /// </summary>
        protected abstract void RunOnUIThread(IAction action);
        internal void OnConsoleWrite(string text)
        {
            RunOnUIThread(new ConsoleWriteAction(this, text));
        }

        internal void OnBeep(BeepType type)
        {
            RunOnUIThread(new BeepAction(this, type));
        }

        internal AlertResult OnAlert(string message, AlertIcon icon, AlertType type, string title)
        {
            AlertAction action = new AlertAction(this, message, icon, type, title);

            RunOnUIThread(action);

            // Returns whatever the Alert handler stored in AlertEventArgs.Result. If no handler is
            // attached, it is that property's initial value.
            AlertResult returnValue = action.Result();

            GC.KeepAlive(this);
            return returnValue;
        }

        internal void OnExec(Action action)
        {
            RunOnUIThread(new ExecuteAction(this, action));
        }

        internal void OnEditWidget(int page, ObjectId widget)
        {
            RunOnUIThread(new EditWidgetAction(this, page, widget));
        }

        internal void OnGoToPage(int page)
        {
            RunOnUIThread(new GoToPageAction(this, page));
        }

        internal int OnPrint([MarshalAs(UnmanagedType.U1)] bool printDlgBox, int startPage, int endPage, [MarshalAs(UnmanagedType.U1)] bool cancelDlgBox, [MarshalAs(UnmanagedType.U1)] bool fitPage, [MarshalAs(UnmanagedType.U1)] bool printAsImage, [MarshalAs(UnmanagedType.U1)] bool reverseOrder, [MarshalAs(UnmanagedType.U1)] bool printAnnotations)
        {
            PrintAction action = new PrintAction(this, printDlgBox, startPage, endPage, cancelDlgBox, fitPage, printAsImage, reverseOrder, printAnnotations);

            RunOnUIThread(action);

            GC.KeepAlive(this);
            // Always returns 0: the Print handler's work is not inspected, and PrintAction.Result
            // is not called.
            return 0;
        }

        internal void OnEventProcessingStarted()
        {
            // Runs synchronously on the caller's thread, and the null-conditional call does
            // nothing when no handler is attached.
            EventProcessingStarted?.Invoke(this, EventArgs.Empty);
        }

        internal void OnEventProcessingEnded()
        {
            // Same direct, synchronous invocation as OnEventProcessingStarted.
            EventProcessingEnded?.Invoke(this, EventArgs.Empty);
        }

        internal void OnCannotSaveWritable()
        {
            RunOnUIThread(new CannotSaveWritableAction(this));
        }

        #region Action Classes
        // The actions that are executed on the UI thread in response to the events
        private class ConsoleWriteAction : IAction
        {
            private Host mHost;
            private ConsoleWriteEventArgs mArgs;

            public ConsoleWriteAction(Host host, string text)
            {
                mHost = host;
                mArgs = new ConsoleWriteEventArgs(text);
            }

            public virtual void Run()
            {
                EventHandler<ConsoleWriteEventArgs> handler;

                // Copying the field to a local means a concurrent reset to null between the check
                // and the call cannot cause a NullReferenceException.
                handler = mHost.ConsoleWrite;

                if (handler != null)
                    handler(mHost, mArgs);

                GC.KeepAlive(this);
            }
        }

        private class BeepAction : IAction
        {
            private Host mHost;
            private BeepEventArgs mArgs;

            public BeepAction(Host host, BeepType type)
            {
                mHost = host;
                mArgs = new BeepEventArgs(type);
            }

            public virtual void Run()
            {
                EventHandler<BeepEventArgs> handler;

                // Read at run time, so a handler attached after the action was queued still
                // receives the beep.
                handler = mHost.Beep;

                if (handler != null)
                    handler(mHost, mArgs);

                GC.KeepAlive(this);
            }
        }

        private class AlertAction : IAction
        {
            private Host mHost;
            private AlertEventArgs mArgs;

            public AlertAction(Host host, string message, AlertIcon icon, AlertType type, string title)
            {
                mHost = host;
                mArgs = new AlertEventArgs(message, icon, type, title);
            }

            /// <summary>
            /// The handler is expected to set mArgs.Result; Result reads that same args object
            /// afterwards.
            /// </summary>
            public virtual void Run()
            {
                EventHandler<AlertEventArgs> handler;

                handler = mHost.Alert;
                if (handler != null)
                    handler(mHost, mArgs);

                GC.KeepAlive(this);
            }

            /// <summary>
            /// Only meaningful after Run has executed, since it returns the value the handler left
            /// in the shared args.
            /// </summary>
            public AlertResult Result()
            {
                AlertResult retVal = mArgs.Result;
                GC.KeepAlive(this);
                return retVal;
            }
        }

        private class PrintAction : IAction
        {
            private Host mHost;
            private PrintEventArgs mArgs;

            public PrintAction(Host host, [MarshalAs(UnmanagedType.U1)] bool printDlgBox, int startPage, int endPage, [MarshalAs(UnmanagedType.U1)] bool cancelDlgBox, [MarshalAs(UnmanagedType.U1)] bool fitPage, [MarshalAs(UnmanagedType.U1)] bool printAsImage, [MarshalAs(UnmanagedType.U1)] bool reverseOrder, [MarshalAs(UnmanagedType.U1)] bool printAnnotations)
            {
                mHost = host;
                mArgs = new PrintEventArgs(printDlgBox, startPage, endPage, cancelDlgBox, fitPage, printAsImage, reverseOrder, printAnnotations);
            }

            public virtual void Run()
            {
                EventHandler handler;

                // Print is a plain EventHandler, so PrintEventArgs reaches handlers typed as
                // EventArgs and must be cast to read the print options.
                handler = mHost.Print;
                if (handler != null)
                    handler(mHost, mArgs);

                GC.KeepAlive(this);
            }

#pragma warning disable CA1822 // Mark members as static
            /// <summary>
            /// Fixed at 0 and independent of the handler.
            /// </summary>
            public int Result() { return 0; }
#pragma warning restore CA1822 // Mark members as static
        }

        private class ExecuteAction : IAction
        {
            private Host mHost;
            private ActionEventArgs mArgs;

            public ExecuteAction(Host host, Action action)
            {
                mHost = host;
                // The engine's Action is wrapped unchanged, so the Exec handler receives the same
                // object the engine passed to OnExec.
                mArgs = new ActionEventArgs(action);
            }

            public virtual void Run()
            {
                EventHandler<ActionEventArgs> handler;

                handler = mHost.Exec;
                if (handler != null)
                    handler(mHost, mArgs);

                GC.KeepAlive(this);
            }
        }

        private class GoToPageAction : IAction
        {
            private Host mHost;
            private GoToPageEventArgs mArgs;

            public GoToPageAction(Host host, int page)
            {
                mHost = host;
                mArgs = new GoToPageEventArgs(page);
            }

            public virtual void Run()
            {
                EventHandler<GoToPageEventArgs> handler;

                handler = mHost.GoToPage;
                if (handler != null)
                    handler(mHost, mArgs);

                GC.KeepAlive(this);
            }
        }

        private class EditWidgetAction : IAction
        {
            private Host mHost;
            private EditWidgetEventArgs mArgs;

            public EditWidgetAction(Host host, int page, ObjectId widget)
            {
                mHost = host;
                // page and widget are stored as given and are not checked against the document.
                mArgs = new EditWidgetEventArgs(page, widget);
            }

            public virtual void Run()
            {
                EventHandler<EditWidgetEventArgs> handler;

                handler = mHost.EditWidget;
                if (handler != null)
                    handler(mHost, mArgs);
                GC.KeepAlive(this);
            }
        }

        private class CannotSaveWritableAction : IAction
        {
            private Host mHost;
            private CannotSaveWritableEventArgs mArgs;

            public CannotSaveWritableAction(Host host)
            {
                mHost = host;
                // Carries no data, so subscribing to CannotSaveWritable is the whole notification.
                mArgs = new CannotSaveWritableEventArgs();
            }

            public virtual void Run()
            {
                EventHandler<CannotSaveWritableEventArgs> handler;

                handler = mHost.CannotSaveWritable;
                if (handler != null)
                    handler(mHost, mArgs);

                GC.KeepAlive(this);
            }
        }
        #endregion
    }
}
