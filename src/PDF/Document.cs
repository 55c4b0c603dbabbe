using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace PDF
{
	/// <summary>
	/// Represents a PDF document.
	/// </summary>
    public partial class Document : INotifyPropertyChanged, IDisposable
    {
		protected unsafe CPdfDocument* m_pDocument;
		protected unsafe IPdfDocumentObserver* m_pObserver;
		protected DocumentEnvironment mEnvironment;
		protected Outline mOutline;
		protected NameDictionary mNameDictionary;
		protected OptionalContent mOptionalContent;
		protected string mPassword;
		protected DocumentInfo mDocumentInfo;
		protected unsafe CPdfFile* m_pLockFile;
		internal string mPath;
		internal string mSaveDestPath;
		internal string mSaveSrcPath;
		internal bool mContainsXFA;

		private void CleanupDocument()
		{
			UnPatchSave();
		}

		/// <summary>
		/// Returns the number of pages in the PDF document.
		/// </summary>
		public unsafe int PageCount
		{
			get
			{
				int result = (int)NativeMethods._PdfPageCount(m_pDocument);
				// The document object is kept reachable until the native call returns, so a
				// finalizer cannot run cleanup while m_pDocument is still in use. The same pattern
				// follows every native call in this class.
				GC.KeepAlive(this);
				return result;
			}
		}

		/// <summary>
		/// Extends the page label range for the preceding page range, or start a new one.
		///
		/// If the page range preceding firstPage has the same PageLabelStyle, this method extends that style to cover
		/// the added range, and otherwise adds a new page range with style NoLabels. Similarly, if the subsequent
		/// page range has the same style, it is extended to start from lastPage + 1, and otherwise a new page range
		/// starting on lastPage + 1 is added and given style NoLabels.
		/// </summary>
		/// <param name="firstPage">page at which to split the preceding page label range, if it has a different
		/// style than page firstPage</param>
		/// <param name="lastPage">page at which to split the preceding page label range, if it has a different
		/// style than page lastPage</param>
		public unsafe void ExtendPrecedingPageLabelRange(int firstPage, int lastPage)
		{
			// Bounds are checked before the subtraction below, so the count passed to native code
			// is always at least 1 and the casts to uint never see a negative value.
			if (firstPage > lastPage)
				throw new ArgumentOutOfRangeException();

			// Only firstPage is checked against PageCount; lastPage may lie beyond the last page,
			// and the native call decides what happens to the excess.
			if (firstPage >= 0 && firstPage < PageCount)
			{
				// The native call takes a start page and a count rather than two indices. For
				// firstPage 2 and lastPage 4 it receives start 2 and count 3; equal bounds give a
				// count of 1.
				int err = NativeMethods._PageLabelExtendPreceding(m_pDocument, (uint)firstPage, (uint)(lastPage - firstPage + 1));

				// An error code of -998 is swallowed here and every other nonzero code is thrown,
				// so the call can return normally without having extended any range.
				if (err != -998)
					Error.ThrowIfError(err);

				GC.KeepAlive(this);
			}
			else
				throw new ArgumentOutOfRangeException();
		}

		/// <summary>
		/// Returns the page label style for page "page".
		/// </summary>
		/// <param name="page">Page</param>
		public unsafe PageLabelStyle GetPageLabelStyle(int page)
		{
			CPdfPageLabels.TStyle style = NativeMethods._PageLabelStyle(m_pDocument, (uint)page);
			GC.KeepAlive(this);
			return (PageLabelStyle)style;
		}

		/// <summary>
		/// Returns true if querying the properties of the document, e.g. PageCount or OutlineItem.FirstChild, would
		/// lead to an error because a password is required.
		/// </summary>
		public unsafe bool RequiresPassword
		{
			get
			{
				bool b = NativeMethods._PdfRequiresPassword((CPdfDocumentBase*)m_pDocument);
				GC.KeepAlive(this);
				return b;
			}
		}


		/// <summary>
		/// Set the document's password.
		/// </summary>
		/// <param name="password">Password</param>
		public void SetPassword(string password)
		{
			// A null password is rejected before reaching native code; an empty string is passed
			// through.
			if (password == null) throw new ArgumentNullException();
			Error.ThrowIfError(SetPasswordInternal(password));
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Returns whether the document has been modified.
		/// </summary>
		public unsafe bool IsModified
		{
			// A null native document reports false rather than reaching the native call; IsSigned,
			// IsTagged and HasAnyIdsMarkedAsQuickSign follow the same rule.
			get { var isModified = m_pDocument != null && NativeMethods._PdfIsModified((CPdfDocumentBase*)m_pDocument); GC.KeepAlive(this); return isModified; }
		}

		/// <summary>
		/// Returns whether the document contains a digital signature.
		/// </summary>
		public unsafe bool IsSigned
		{
			get { var isSigned = m_pDocument != null && NativeMethods._IsSigned(m_pDocument); GC.KeepAlive(this); return isSigned; }
		}

		/// <summary>
		/// Returns <c>True</c> if the document contains logical structure elements
		/// </summary>
		public unsafe bool IsTagged
		{
			get { var isTagged = m_pDocument != null && NativeMethods._IsTagged(m_pDocument); GC.KeepAlive(this); return isTagged; }
		}

		/// <summary>
		/// Returns <c>True</c> if there is any ID marked as <c>Quick Sign</c>
		/// </summary>
		public unsafe bool HasAnyIdsMarkedAsQuickSign
		{
			get { var hasAnyIdsMarkedAsQuickSign = m_pDocument != null && NativeMethods._HasAnyIdsMarkedAsQuickSign((CPdfDocumentBase*)m_pDocument); GC.KeepAlive(this); return hasAnyIdsMarkedAsQuickSign; }
		}

		/// <summary>
		/// Saves the PDF document to the specified file path asynchronously with optimizations, allowing cancellation and progress reporting.
		/// </summary>
		/// <param name="path">The file path where the PDF will be saved.</param>
		/// <param name="cancellationToken">A token to cancel the save operation if needed.</param>
		/// <param name="progress">An <see cref="IProgress{T}"/> instance to report progress (0.0 to 1.0).
		/// The progress may not be perfectly linear; 1.0 indicates completion.</param>
		/// <returns>Task that represents the asynchronous save operation. The task completes when the PDF is saved or the operation is canceled.</returns>
		public Task SaveOptimizedAsync(string path, CancellationToken cancellationToken, IProgress<float> progress)
		{
			var compressionOptions = default(CompressionOptions);
			// Uses default compression options and passes false for the boolean flag of the full
			// overload.
			return SaveOptimizedAsync(path, false, compressionOptions, cancellationToken, progress);
		}

		/// <summary>
		/// Raised when the outline of this document has been reloaded.
		/// </summary>
		public event EventHandler OutlineReloaded;

		/// <summary>
		/// Raised when an outline item has been moved.
		/// </summary>
		public event EventHandler<IndexPathMoveEventArgs> OutlineItemMoved;

		/// <summary>
		/// Raised when an outline item has been inserted.
		/// </summary>
		public event EventHandler<IndexPathEventArgs> OutlineItemInserted;

		/// <summary>
		/// Raised when an outline item has been deleted.
		/// </summary>
		public event EventHandler<IndexPathEventArgs> OutlineItemDeleted;

		/// <summary>
		/// Raised when an outline item has been changed.
		/// </summary>
		public event EventHandler<IndexPathEventArgs> OutlineItemChanged;

		/// <summary>
		/// Raised when the pages of this document have been reloaded.
		/// </summary>
		public event EventHandler PagesReloaded;

		/// <summary>
		/// Raised when pages have been removed.
		/// </summary>
		public event EventHandler<PageRangeIdsEventArgs> PagesRemoved;

		/// <summary>
		/// Raised when pages have been inserted.
		/// </summary>
		public event EventHandler<PageRangeEventArgs> PagesInserted;

		/// <summary>
		/// Raised when page labels have been changed.
		/// </summary>
		public event EventHandler<PageRangeEventArgs> PageLabelsChanged;

		/// <summary>
		/// Raised when the pages of this document have been restored to previous state
		/// </summary>
		public event EventHandler<PagesRestoredEventArgs> PagesRestored;

		/// <summary>
		/// Raised when the state of this document has changed, but not because a document component has been changed.
		/// </summary>
		public event EventHandler<StateChangeEventArgs> StateRestored;

		/// <summary>
		/// Raised when a property, e.g. "DocumentInfo" or "EffectivePermissions", has been changed.
		/// </summary>
		public virtual event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raised when an error occurs at a time when no error code can be returned.
		/// </summary>
		public event EventHandler<ErrorOccurredEventArgs> ErrorOccurred;

		/// <summary>
		/// Raised whenever there have been changes in the set of signature fields or in the content of a field
		/// that could affect the invalidation status.
		/// </summary>
		public event EventHandler SignaturesChanged;

		/// <summary>
		/// Returns <c>True</c> if the state, and therefore the modification status of the document, can be
		/// changed to a previous version.
		/// </summary>
		public unsafe bool CanUndo
		{
			get
			{
				// The pointer is copied into a local once, so the null check and the native call
				// both use the same value. A null document reports false instead of calling native
				// code.
				CPdfDocument* pDocument = m_pDocument;
				if (pDocument == null)
				{
					return false;
				}
				var canUndo = NativeMethods._PdfCanUndo((CPdfDocumentBase*)pDocument);
				GC.KeepAlive(this);
				return canUndo;
			}
		}

		/// <summary>
		/// Returns <c>True</c> if the state, and therefore the modification status of the document, can be
		/// restored to a version after an <c>Undo</c>.
		/// </summary>
		public unsafe bool CanRedo
		{
			get
			{
				CPdfDocument* pDocument = m_pDocument;
				if (pDocument == null)
				{
					return false;
				}
				var canRedo = NativeMethods._PdfCanRedo((CPdfDocumentBase*)pDocument);
				GC.KeepAlive(this);
				return canRedo;
			}
		}

		/// <summary>
		/// Stores the current state, e.g. modification status, user data, of the document. A subsequent call to
		/// the <c>RestoreLastStableState</c> method then restores that state.
		/// </summary>
		/// <param name="disableUndo">If set, prevents undoing to the new state.</param>
		public void PushState(bool disableUndo)
		{
			// Passing null user data means a later StateRestored event carries null data.
			PushState(null, disableUndo);
		}

		/// <summary>
		/// Stores the current state, e.g. modification status, user data, of the document. The document may be
		/// modified after a successful call to this method. A subsequent call to the
		/// <c>RestoreLastStableState</c> method then restores the stored state, and this modification becomes void.
		/// </summary>
		public void PushState()
		{
			PushState(null);
		}

		/// <summary>
		/// Stores the current state, e.g. modification status, user data, of the document. The document may be
		/// modified after a successful call to this method. A subsequent call to the
		/// <c>RestoreLastStableState</c> method then restores the stored state, and this modification becomes void.
		/// </summary>
		/// <param name="userData">User data of the new state</param>
		public void PushState(Dictionary userData)
		{
			PushState(userData, false);
		}

		/// <summary>
		/// Restores the state previously stored with the <c>PushState</c> method.
		/// </summary>
		public unsafe void RestoreLastStableState()
		{
			Error.ThrowIfError(NativeMethods._RestoreLastStableState((CPdfDocumentBase*)m_pDocument));
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The current document state id.
		/// </summary>
		public unsafe int CurrentStateId
		{
			get
			{
				var currentStateId = NativeMethods._CurrentStateId((CPdfDocumentBase*)m_pDocument);
				GC.KeepAlive(this);
				return currentStateId;
			}
		}

		public event EventHandler SaveChanges;

		/// <summary>
		/// Requests for all editors to save any changes they keep outside of the document.
		/// </summary>
		public void RequestSaveChanges()
		{
			// Handlers run synchronously on the calling thread, so editors have flushed their
			// changes by the time this returns.
			EventArgs e = EventArgs.Empty;
			SaveChanges?.Invoke(this, e);
		}

		/// <summary>
		/// Get the document's environment object.
		/// </summary>
		public DocumentEnvironment Environment
		{
			get { return mEnvironment; }
		}

		/// <summary>
		/// Get the document's password.
		/// </summary>
		public unsafe string Password
		{
			// The native result is read as a null-terminated UTF-16 buffer and copied into a
			// managed string.
			get { var pwd = new string((char*)NativeMethods._PdfDocumentPassword((CPdfDocumentBase*)m_pDocument)); GC.KeepAlive(this); return pwd; }
		}

		/// <summary>
		/// Get the document's outline. If the outline didn't exist before, it receives a new one.
		/// </summary>
		public Outline Outline
		{
			get
			{
				// The wrapper is created lazily on first access and cached, so every caller shares
				// the same Outline instance. DocumentInfo and NameDictionary are cached the same
				// way.
				if (mOutline == null)
				{
					mOutline = new Outline(this);
				}
				return mOutline;
			}
		}

		/// <summary>
		/// Get the document's document information. If the document information didn't exist before, it receives
		/// a new one.
		/// </summary>
		public DocumentInfo DocumentInfo
		{
			get
			{
				if (mDocumentInfo == null)
				{
					mDocumentInfo = new DocumentInfo(this);
				}
				return mDocumentInfo;
			}
		}

		/// <summary>
		/// Enable changes to the document.
		/// </summary>
		public unsafe void EnableModifications()
		{
			NativeMethods._EnableModifications((CPdfDocumentBase*)m_pDocument);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Disable changes to the document.
		/// </summary>
		public unsafe void DisableModifications()
		{
			NativeMethods._DisableModifications((CPdfDocumentBase*)m_pDocument);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Gets the document permissions.
		/// </summary>
		public unsafe Permissions Permissions
		{
			get
			{
				ulong flags = NativeMethods._PdfGetPermissions(m_pDocument);
				if (mContainsXFA)
				{
					// When the document contains XFA, the two bits in 0x28000000 are cleared from
					// the native flags before conversion, so these permissions never appear for
					// such a document even if the native engine grants them.
					flags &= ~0x28000000UL;
				}
				return (Permissions)(long)flags;
			}
		}

		/// <summary>
		/// Returns all permissions contained in the document. This is a combination of all changable permissions in the document.
		/// Use EffectivePermission to docide whether a user may change the document.
		/// </summary>
		public unsafe Permissions FullAccessPermissions
		{
			get
			{
				var permissions = (Permissions)(long)NativeMethods._PdfGetFullAccessPermissions(m_pDocument);
				GC.KeepAlive(this);
				return permissions;
			}
		}

		/// <summary>
		/// Returns the effective permission. This is a combination of Permissions and the read-only state of the document.
		///
		/// Use this property when deciding if the users is allowed to change the document.
		/// </summary>
		public unsafe Permissions EffectivePermissions
		{
			get
			{
				var permissions = Permissions;
				// A read-only document keeps only those permission bits that are also in
				// Permissions.ReadOnly; otherwise Permissions is returned unchanged.
				if (NativeMethods._PdfIsReadOnly((CPdfDocumentBase*)m_pDocument))
				{
					GC.KeepAlive(this);
					return permissions & Permissions.ReadOnly;
				}
				return permissions;
			}
		}

		/// <summary>
		/// Get the document's form. If the document did't have any form fields before, return null.
		/// </summary>
		public unsafe Form Form
		{
			get
			{
				CPdfForm* pForm;
				CPdfDocument* pDocument = m_pDocument;
				// A null native document or a missing native form both yield null; a new Form
				// wrapper is created on every successful read.
				if (pDocument == null) return null;
				pForm = NativeMethods._PdfForm(pDocument);
				if (pForm == null)
				{
					GC.KeepAlive(this);
					return null;
				}
				return new Form(pForm);
			}
		}

		/// <summary>
		/// Get the document's name tree. Create it if it didn't exist before.
		/// </summary>
		public unsafe NameDictionary NameDictionary
		{
			get
			{
				if (mNameDictionary == null)
				{
					mNameDictionary = new NameDictionary(m_pDocument);
				}
				return mNameDictionary;
			}
		}

		/// <summary>
		/// Sets the document rotation.
		/// </summary>
		public unsafe int Rotation
		{
			set
			{
				// RotationChanged is raised only after the native call succeeds; a failure throws
				// before any handler runs.
				Error.ThrowIfError(NativeMethods._SetDocumentRotation(m_pDocument, value));
				EventArgs e = EventArgs.Empty;
				RotationChanged?.Invoke(this, e);
			}
		}

		public event EventHandler RotationChanged;

		/// <summary>
		/// Inserts page at "position".
		/// </summary>
		/// <param name="position">Number of pages before which the page should be inserted</param>
		/// <param name="boundingBox">Page bounding box</param>
		/// <param name="userUnit">User unit</param>
		/// <param name="extendEndingPageLabelsRange">If set, extend next pagerange that doesn't start on the given page
		/// to cover the insertion, otherwise add a new range starting on the inserted page</param>
		public void InsertPage(int position, Rect boundingBox, double userUnit, bool extendEndingPageLabelsRange)
		{
			InsertPages(position, 1, boundingBox, userUnit, extendEndingPageLabelsRange);
		}

		/// <summary>
		/// Inserts page at "position".
		/// </summary>
		/// <param name="position">Index of the page</param>
		/// <param name="boundingBox">Page bounding box</param>
		/// <param name="userUnit">User unit</param>
		public void InsertPage(int position, Rect boundingBox, float userUnit)
		{
			// This overload always extends the ending page label range; the overloads without a
			// user unit use 1.0.
			InsertPages(position, 1, boundingBox, userUnit, true);
		}

		/// <summary>
		/// Inserts page at "position". Default user unit is used.
		/// </summary>
		/// <param name="position">Index of the page</param>
		/// <param name="boundingBox">Page bounding box</param>
		/// <param name="extendEndingPageLabelsRange">If set, extend next pagerange that doesn't start on the given page
		/// to cover the insertion, otherwise add a new range starting on the inserted page</param>
		public void InsertPage(int position, Rect boundingBox, bool extendEndingPageLabelsRange)
		{
			InsertPages(position, 1, boundingBox, 1.0, extendEndingPageLabelsRange);
		}

		/// <summary>
		/// Inserts page at "position". Default user unit is used.
		/// </summary>
		/// <param name="position">Index of the page</param>
		/// <param name="boundingBox">Page bounding box</param>
		public void InsertPage(int position, Rect boundingBox)
		{
			InsertPages(position, 1, boundingBox, 1.0, true);
		}

		/// <summary>
		/// Inserts <c>count</c> pages at <c>position</c>, and the existing pages at <c>position</c> etc.
		/// </summary>
		/// <param name="position">Number of pages preceding the new pages</param>
		/// <param name="count">Pages to be inserted</param>
		/// <param name="boundingBox">Page bounding box</param>
		/// <param name="extendEndingPageLabelsRange">If set, extend next pagerange that doesn't start on the given page
		/// to cover the insertion, otherwise add a new range starting on the inserted page</param>
		public void InsertPages(int position, int count, Rect boundingBox, bool extendEndingPageLabelsRange)
		{
			InsertPages(position, count, boundingBox, 1.0, extendEndingPageLabelsRange);
		}

		/// <summary>
		/// Removes pages.
		/// </summary>
		/// <param name="first">First page to remove</param>
		/// <param name="count">Pages to remove</param>
		/// <exception cref="IndexOutOfRangeException">Thrown if the pages to be removed do not exist</exception>
		public unsafe void RemovePages(int first, int count)
		{
			// The page count is read before deleting, so first + count must fit inside the current
			// document. A zero or negative count, or a range running past the end, throws
			// IndexOutOfRangeException and nothing is deleted.
			if (first >= 0 && count > 0 && first + count <= (int)NativeMethods._PdfPageCount(m_pDocument))
			{
				// The int arguments are only cast to ulong after the range check, so negative
				// values never reach native code.
				Error.ThrowIfError(NativeMethods._PdfDeletePages(m_pDocument, (ulong)first, (ulong)count));
				GC.KeepAlive(this);
				return;
			}
			throw new IndexOutOfRangeException();
		}

		/// <summary>
		/// Clears the focus from any focused element in the document.
		/// </summary>
		public unsafe void ClearFocus()
		{
			NativeMethods._PdfClearFocus(m_pDocument);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Embeds annotation objects in the page contents stream.
		/// </summary>
		/// <param name="annotations">Collection of annotations to be embedded</param>
		/// <param name="cancellationToken">Cancellation token</param>
		/// <param name="progress">Progress</param>
		public Task EmbedAnnotationsAsync(
			ISet<ObjectId> annotations,
			CancellationToken cancellationToken,
			IProgress<float> progress)
			=> EmbedAnnotationsAsync(annotations, true, cancellationToken, progress);

		/// <summary>
		/// Evaluates a JavaScript.
		/// </summary>
		/// <param name="script">Script to be evaluated</param>
		public void EvaluateScript(string script)
		{
			// Evaluates the script with the "application/javascript" media type.
			EvaluateScript(script, "application/javascript");
		}

		public unsafe void Post(Event @event)
		{
			Error.ThrowIfError(NativeMethods._Post(m_pDocument, @event.PdfEvent()));
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Pauses the execution if scripts.
		/// </summary>
		public unsafe void PauseScripts()
		{
			NativeMethods._PauseScripts(m_pDocument);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Resumes the execution if scripts. See the <c>PauseScripts</c> method.
		/// </summary>
		public unsafe void ResumeScripts()
		{
			NativeMethods._ResumeScripts(m_pDocument);	
			GC.KeepAlive(this);
		}

		public unsafe bool IsProcessingScript
		{
			get { var isProcessingScript = NativeMethods._IsProcessingScript(m_pDocument); GC.KeepAlive(this); return isProcessingScript; }
		}

		/// <summary>
		/// Returns whether the document's event queue is empty.
		/// </summary>
		public unsafe bool IsEventQueueEmpty
		{
			get { var isEventQueueEmpty = NativeMethods._IsEventQueueEmpty(m_pDocument); GC.KeepAlive(this); return isEventQueueEmpty; }
		}

		/// <summary>
		/// Returns whether a writable form can be saved.
		/// </summary>
		public unsafe bool CanSaveWritableForm
		{
			get { var canSaveWritableForm = NativeMethods._CanSaveWritableForm(m_pDocument); GC.KeepAlive(this); return canSaveWritableForm; }
		}

		/// <summary>
		/// Gets/sets whether interactive features are enabled.
		/// </summary>
		public unsafe bool InteractiveFeaturesEnabled
		{
			get { var interactiveFeaturesEnabled = NativeMethods._InteractiveFeaturesEnabled(m_pDocument); GC.KeepAlive(this); return interactiveFeaturesEnabled; }
			set
			{
				if (value)
				{
					NativeMethods._EnableInteractiveFeatures(m_pDocument);
				}
				else
				{
					NativeMethods._DisableInteractiveFeatures(m_pDocument);
				}
				GC.KeepAlive(this);
			}
		}

		public unsafe void OnSaveSuccess()
		{
			var result = NativeMethods._OnSaveSucceeded((CPdfDocumentBase*)m_pDocument);

			// A zero result locks the new destination file; any other result locks the source file
			// again, so one of the two paths always ends up locked. Both paths are cleared before
			// the error is thrown so a failed save does not leave stale paths for the next one.
			if (result == 0)
			{
				LockFile(mSaveDestPath);
			}
			else
			{
				LockFile(mSaveSrcPath);
			}
			mSaveSrcPath  = null;
			mSaveDestPath = null;

			Error.ThrowIfError(result);
			GC.KeepAlive(this);
		}

		internal unsafe CPdfDocument* PdfDocument()
		{
			return m_pDocument;
		}
		internal unsafe IPdfDocumentObserver* PdfObserver()
		{
			return m_pObserver;
		}

		protected unsafe void OnStateRestored(CPdfDictionary* userData, bool backward)
		{
			Dictionary data;

			// Native user data is wrapped only when present, so handlers receive null data for a
			// state pushed without user data.
			if (userData != null)
				data = new Dictionary(userData);
			else
				data = null;

			StateChangeEventArgs args = new StateChangeEventArgs(data, backward);

			StateRestored?.Invoke(this, args);
		}

		protected ulong MemoryPressure
		{
			get
			{
				// The base figure is 100,000,000 bytes. With an environment present the XObject
				// cache size is added, so a 50,000,000 byte cache gives 150,000,000.
				long objMemoryPressure = 100000000; // 100 MB
				var environment = mEnvironment;
				if (environment != null)
				{
					objMemoryPressure = environment.Environment.XObjectCacheSize + 100000000;
				}
				GC.KeepAlive(this);
				return (ulong)objMemoryPressure;
			}
		}

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // Cleanup runs the same way whether the call comes from Dispose or from a finalizer.
            if (disposing)
            {
                CleanupDocument();
            }
            else
            {
                CleanupDocument();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // The finalizer is suppressed only after cleanup has run.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

		/// <summary>
		/// Internal use.
		/// </summary>
		public class Observer
		{
			WeakReference<Document> mDocument;

			public Observer(Document document)
			{
				mDocument = new WeakReference<Document>(document);
			}

			public void RaisePagesReloaded()
			{
				Document document = null;
				// Once the document has been collected, the notification is dropped silently.
				// Every Raise method below follows this pattern.
				if (mDocument.TryGetTarget(out document))
				{
					var doc = document;
					doc.PagesReloaded?.Invoke(doc, new EventArgs());
				}

				GC.KeepAlive(this);
			}

			public void RaisePagesRemoved(PageRangeIdsEventArgs args)
			{
				Document document = null;
				if (mDocument.TryGetTarget(out document))
				{
					var doc = document;
					doc.PagesRemoved?.Invoke(doc, args);
				}
				GC.KeepAlive(this);
			}

			public void RaisePagesInserted(PageRangeEventArgs args)
			{
				Document document = null;
				if (mDocument.TryGetTarget(out document))
				{
					var doc = document;
					doc.PagesInserted?.Invoke(doc, args);
				}
				GC.KeepAlive(this);
			}

			public void RaisePageLabelsChanged(PageRangeEventArgs args)
			{
				Document document = null;
				if (mDocument.TryGetTarget(out document))
				{
					var doc = document;
					doc.PageLabelsChanged?.Invoke(doc, args);
				}
				GC.KeepAlive(this);
			}

			public void RaisePagesRestored(PagesRestoredEventArgs args)
			{
				Document document = null;
				if (mDocument.TryGetTarget(out document))
				{
					var doc = document;
					doc.PagesRestored?.Invoke(doc, args);
				}
				GC.KeepAlive(this);
			}

			unsafe internal void RaiseStateRestored(CPdfDictionary* userData, bool backward)
			{
				Document document = null;
				if (mDocument.TryGetTarget(out document))
				{
					document.OnStateRestored(userData, backward);
				}
				GC.KeepAlive(this);
			}

			public void RaiseOutlineReloaded()
			{
				Document document = null;
				if (mDocument.TryGetTarget(out document))
				{
					var doc = document;
					doc.OutlineReloaded?.Invoke(doc, new EventArgs());
				}
				GC.KeepAlive(this);
			}

			public void RaiseOutlineItemMoved(IndexPathMoveEventArgs args)
			{
				Document document = null;
				if (mDocument.TryGetTarget(out document))
				{
					var doc = document;
					doc.OutlineItemMoved?.Invoke(doc, args);
				}
				GC.KeepAlive(this);
			}

			public void RaiseOutlineItemInserted(IndexPathEventArgs args)
			{
				Document document = null;
				if (mDocument.TryGetTarget(out document))
				{
					var doc = document;
					doc.OutlineItemInserted?.Invoke(doc, args);
				}
				GC.KeepAlive(this);
			}

			public void RaiseOutlineItemDeleted(IndexPathEventArgs args)
			{
				Document document = null;
				if (mDocument.TryGetTarget(out document))
				{
					var doc = document;
					doc.OutlineItemDeleted?.Invoke(doc, args);
				}
				GC.KeepAlive(this);
			}

			public void RaiseOutlineItemChanged(IndexPathEventArgs args)
			{
				Document document = null;
				if (mDocument.TryGetTarget(out document))
				{
					var doc = document;
					doc.OutlineItemChanged?.Invoke(doc, args);
				}
				GC.KeepAlive(this);
			}

			public void RaiseDocumentInfoChanged()
			{
				Document document = null;
				if (mDocument.TryGetTarget(out document))
				{
					var doc = document;
					// Property changes are reported by name, and handlers are expected to match
					// the strings "DocumentInfo" and "EffectivePermissions" exactly.
					doc.PropertyChanged?.Invoke(doc, new PropertyChangedEventArgs("DocumentInfo"));
				}
				GC.KeepAlive(this);
			}

			public void RaiseSignaturesChanged()
			{
				Document document = null;
				if (mDocument.TryGetTarget(out document))
				{
					var doc = document;
					doc.SignaturesChanged?.Invoke(doc, new EventArgs());
				}
				GC.KeepAlive(this);
			}

			public void RaiseEffectivePermissionsChanged()
			{
				Document document = null;
				if (mDocument.TryGetTarget(out document))
				{
					var doc = document;
					doc.PropertyChanged?.Invoke(doc, new PropertyChangedEventArgs("EffectivePermissions"));
				}
				GC.KeepAlive(this);
			}

			public void RaiseErrorOccurred(int err)
			{
				Document document = null;
				if (mDocument.TryGetTarget(out document))
				{
					var doc = document;
					// The native integer code is cast directly to ErrorCode, so values the enum
					// does not name still pass through unchanged.
					doc.ErrorOccurred?.Invoke(doc, new ErrorOccurredEventArgs((ErrorCode)err));
				}
				GC.KeepAlive(this);
			}
		}
	}
}
