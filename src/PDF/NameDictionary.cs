/*
 * Carries name-dictionary change notifications to managed code. NameDictionaryEventArgs pairs a
 * category with an item name, and NameDictionary exposes insert, remove and modify events that
 * carry it. The internal On methods raise each event with the dictionary itself as sender, while
 * the protected raise_ methods let a subclass pass any sender. CommitModifications forwards to the
 * native dictionary and turns its result code into an exception through Error.ThrowIfError.
 * Dispose and the finalizer both end in ReleaseUnmanaged.
 */
using System;
using System.Runtime.ExceptionServices;

namespace PDF
{
	/// <summary>
	/// 名前辞書登録項目が変更されたときに発生するイベントの付加情報を格納する
	/// </summary>
    public class NameDictionaryEventArgs
        : EventArgs
    {
        private string mCategory;
        private string mName;

		/// <summary>
		/// 名前辞書のカテゴリ名
		/// </summary>
        public string Category
        {
            get { return mCategory; }
        }

		/// <summary>
		/// 登録項目の名前
		/// </summary>
        public string Name
        {
            get { return mName; }
        }

        public NameDictionaryEventArgs(string category, string name)
        {
            mCategory = category;
            mName = name;
        }
    }

	/// <summary>
	/// 名前辞書オブジェクトを表す
	/// </summary>
    public partial class NameDictionary
        : IDisposable
    {
        /// <summary>
        /// Native objects this wrapper talks to; CommitModifications uses only m_pNameDictionary.
        /// </summary>
        unsafe private CPdfDocument* m_pDocumemnt = null;
        unsafe private CPdfNameDictionary* m_pNameDictionary = null;
        unsafe private CPdfNameDictionaryObserver* m_pObserver = null;

        public unsafe void CommitModifications()
        {
            // GC.KeepAlive keeps this object, and so its finalizer, from running while the native
            // call is still using the pointer.
            Error.ThrowIfError(Module1.CPdfNameDictionary_CommitModifications(m_pNameDictionary));
            GC.KeepAlive(this);
        }

		/// <summary>
		/// 登録項目が追加されたときに発生
		/// </summary>
        public event EventHandler<NameDictionaryEventArgs> ItemInserted;

        protected void raise_ItemInserted(object sender, NameDictionaryEventArgs args)
        {
            // Checking for null avoids a NullReferenceException when there are no subscribers.
            if (ItemInserted != null)
                ItemInserted(sender, args);
        }

		/// <summary>
		/// 登録項目が削除されたときに発生
		/// </summary>
        public event EventHandler<NameDictionaryEventArgs> ItemRemoved;

        protected void raise_ItemRemoved(object sender, NameDictionaryEventArgs args)
        {
            if (ItemRemoved != null)
                ItemRemoved(sender, args);
        }

		/// <summary>
		/// 登録項目が置換されたときに発生
		/// </summary>
        public event EventHandler<NameDictionaryEventArgs> ItemModified;

        protected void raise_ItemModified(object sender, NameDictionaryEventArgs args)
        {
            if (ItemModified != null)
                ItemModified(sender, args);
        }

		/// <summary>
		/// <see cref="ItemInserted"/>を発生
		/// </summary>
        internal void OnItemInserted(NameDictionaryEventArgs args)
        {
            // Unlike raise_ItemInserted, the sender here is always this dictionary.
            if (ItemInserted != null)
                ItemInserted(this, args);
        }

		/// <summary>
		/// <see cref="ItemRemoved"/>を発生
		/// </summary>
        internal void OnItemRemoved(NameDictionaryEventArgs args)
        {
            if (ItemRemoved != null)
                ItemRemoved(this, args);
        }

		/// <summary>
		/// <see cref="ItemModified"/>を発生
		/// </summary>
        internal void OnItemModified(NameDictionaryEventArgs args)
        {
            if (ItemModified != null)
                ItemModified(this, args);
        }


        #region IDisposable メンバ

        ~NameDictionary()
        {
            Dispose( false );
        }

        public void Dispose()
        {
            Dispose( true );
            // After an explicit Dispose the finalizer is suppressed, so ReleaseUnmanaged is not
            // run a second time from the finalizer thread.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

		/// <summary>
		/// The disposing flag is not checked, so the explicit path and the finalizer path do the
		/// same work.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose( bool disposing )
        {
            ReleaseUnmanaged();
        }

        #endregion
    }
}
