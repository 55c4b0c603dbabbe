/*
 * Wraps a native optional-content object together with a managed tree of Item nodes that a UI can
 * bind to. Reset clears the native state and then raises VisibilityChanged. OnVisibilityChanged
 * turns a visibility change into a PropertyChanged for IsTurnedOn. Close walks the tree from
 * mItems down through every node's kids, detaching mVisibilityChangedHandler from the container's
 * event and dropping the container link. NotifyChanged and OnConfigurationChanged let other code
 * report Name, IsLocked and InitialState changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.ExceptionServices;

namespace PDF
{
    /// <summary>
    /// PDF ファイルのオプション要素を管理するためのクラス
    /// </summary>
    public partial class OptionalContent
        : IDisposable
    {
        unsafe private CPdfOptionalContentObserver* m_pOptionalContentObserver = null;
        /// <summary>
        /// Native object that Reset acts on and PdfOptionalContent hands out unchanged.
        /// </summary>
        unsafe private CPdfOptionalContent* m_pOptionalContent = null;

        private Document mDocument;

		/// <summary>
		/// オプション要素が変更されたとき発生
		/// </summary>
        public event EventHandler VisibilityChanged;
        
		/// <summary>
		/// <see cref="VisibilityChanged"/>イベントを発生
		/// </summary>
		protected void raise_VisibilityChanged(object sender, EventArgs e)
        {
            if( null != VisibilityChanged )
                VisibilityChanged( sender, e );
        }

        /// <summary>
        /// Root of the managed item tree; while it is null, Close has nothing to walk.
        /// </summary>
        private Item mItems = null;

        unsafe internal CPdfOptionalContent* PdfOptionalContent()
        {
            return m_pOptionalContent;
        }

        public unsafe void Reset()
        {
            // If the native reset fails, ThrowIfError throws before the event is raised, so
            // listeners only hear about resets that succeeded.
            Error.ThrowIfError(Module1.CPdfOptionalContent_Reset(m_pOptionalContent));
            raise_VisibilityChanged(this, EventArgs.Empty);
        }

        internal void Close()
        {
            if (null != this.mItems)
                this.mItems.Close();
            GC.KeepAlive(this);
        }

        public partial class Item
            : IEnumerable<Item>, INotifyPropertyChanged, IDisposable
        {
            private OptionalContent mContainer;
            /// <summary>
            /// Child nodes. Both enumerators hand out this list's own enumerator, so changing mKids
            /// during enumeration invalidates it.
            /// </summary>
            private readonly List<Item> mKids = new List<Item>();

            unsafe private CPdfOCGTree* m_pTree = null;

            unsafe internal CPdfOCGTree* PdfOCGTree()
            {
                return m_pTree;
            }

            /// <summary>
            /// Non-generic enumerator; the explicit IEnumerable implementation below forwards to
            /// it.
            /// </summary>
            public virtual System.Collections.IEnumerator GetEnumerator1()
            {
                System.Collections.IEnumerator enu = mKids.GetEnumerator();
                GC.KeepAlive(this);
                return enu;
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator1();
            }

            public virtual IEnumerator<Item> GetEnumerator()
            {
                IEnumerator<Item> enu = mKids.GetEnumerator();
                GC.KeepAlive(this);
                return enu;
            }

            public virtual event PropertyChangedEventHandler PropertyChanged;

            protected virtual void raise_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (PropertyChanged != null)
                    PropertyChanged(sender, e);
            }

            internal void NotifyChanged()
            {
                raise_PropertyChanged(this, new PropertyChangedEventArgs("Name"));
            }

            /// <summary>
            /// A single configuration change is reported as two property changes, because both lock
            /// state and initial state may differ afterwards.
            /// </summary>
            internal void OnConfigurationChanged()
            {
                raise_PropertyChanged(this, new PropertyChangedEventArgs("IsLocked"));
                raise_PropertyChanged(this, new PropertyChangedEventArgs("InitialState"));
            }

            private EventHandler mVisibilityChangedHandler = null;

            internal void Close()
            {
                // Removing a null handler leaves the event unchanged. mContainer is nulled next,
                // so Close must run only once per item, because a second call dereferences the
                // null field.
                mContainer.VisibilityChanged -= mVisibilityChangedHandler;
                mContainer = null;

                // Depth-first: each child closes its own kids before the loop moves on to its next
                // sibling.
                int count = mKids.Count;
                for (int i = 0; i < count; ++i)
                    mKids[i].Close();

                GC.KeepAlive(this);
            }

            private void OnVisibilityChanged(object sender, EventArgs args)
            {
                // Sender and args are ignored; any visibility change in the container is reported
                // as a possible change of this item's IsTurnedOn.
                raise_PropertyChanged(this, new PropertyChangedEventArgs("IsTurnedOn"));
            }

            #region IDisposable メンバ
            ~Item()
            {
                Dispose(false);
            }

            [HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose(bool disposing)
            {
                ReleaseUnmanaged();
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
                GC.KeepAlive(this);
            }
            #endregion
        }


        #region IDisposable メンバ

        ~OptionalContent()
        {
            Dispose(false);
        }

        /// <summary>
        /// リソースを解放する
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// リソースを解放する
        /// </summary>
        /// <param name="disposing">マネージリソースも解放するときにTrue、アンマネージリソースのみを解放するときにはFalse</param>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // The disposing flag is not checked; the explicit path and the finalizer path both
            // just call ReleaseUnmanaged.
            ReleaseUnmanaged();
        }

        #endregion
    }
}
