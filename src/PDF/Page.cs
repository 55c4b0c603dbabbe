using System;
using System.Runtime.InteropServices;

namespace PDF
{
	/// <summary>
	/// A page of a PDF <see cref="Document"/>.
	/// </summary>
	public partial class Page : IDisposable
	{
		/// <summary>
		/// The <see cref="Document"/> this <see cref="Page"/> belongs to.
		/// </summary>
		public Document Document
		{
			// Returns the reference passed in from elsewhere in the partial class; no native call
			// is made, so no keep-alive is needed here.
			get
			{
				return mDocument;
			}
		}

		/// <summary>
		/// Allows access to the native object to facilitate advanced use cases.
		/// </summary>
		/// <returns>A pointer to the native object.</returns>
		unsafe public CPdfPage* PdfPage()
		{
			// The pointer stays valid only while this wrapper is alive; callers that use it after
			// their last touch of the Page should call GC.KeepAlive on the Page themselves.
			return m_pPage;
		}

		/// <summary>
		/// Gets a value indicating whether the result of rendering this page should include the foreground contents.
		/// </summary>
		unsafe public bool DrawForegroundContents
		{
			get
			{
				// The result is read into a local first so that GC.KeepAlive runs after the native
				// call; otherwise the finalizer could free m_pPage while the call is still
				// running.
				bool ret = Module1.CPdfPage_GetDrawForegroundContents(m_pPage);
				GC.KeepAlive(this);
				return ret;
			}
		}

		/// <summary>
		/// Event raised when the visibility of an optional content group affects the appearance of this page.
		/// </summary>
		public event EventHandler<EventArgs> OptionalContentVisibilityChanged;

		/// <summary>
		/// Raises the <see cref="E:OptionalContentVisibilityChanged" /> event.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected void raise_OptionalContentVisibilityChanged(object sender, EventArgs e)
		{
			// Copying the delegate to a local before the null check means a handler removed on
			// another thread cannot turn the check into a null invocation.
			EventHandler<EventArgs> handler = OptionalContentVisibilityChanged;
			if (handler != null)
			{
				handler(sender, e);
			}
		}

		/// <summary>
		/// Event raised when the size of the page changes.
		/// </summary>
		public event EventHandler<EventArgs> SizeChanged;

		/// <summary>
		/// Raises the <see cref="E:SizeChanged" /> event.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected void raise_SizeChanged(object sender, EventArgs e)
		{
			EventHandler<EventArgs> handler = SizeChanged;
			if (handler != null)
			{
				handler(sender, e);
			}
		}

		/// <summary>
		/// Event raised when the content of this page changes.
		/// </summary>
		public event EventHandler<PageContentChangedEventArgs> ContentChanged;

		/// <summary>
		/// Raises the <see cref="E:ContentChanged" /> event.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A <see cref="PageContentChangedEventArgs"/> that contains the event data.</param>
		protected void raise_ContentChanged(object sender, PageContentChangedEventArgs e)
		{
			EventHandler<PageContentChangedEventArgs> handler = ContentChanged;
			if (handler != null)
			{
				handler(sender, e);
			}
		}

		/// <summary>
		/// Event raised when an annotation changes.
		/// </summary>
		public event EventHandler<AnnotationEventArgs> AnnotationChanged;

		/// <summary>
		/// Raises the <see cref="E:AnnotationChanged" /> event.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A <see cref="AnnotationEventArgs"/> that contains the event data.</param>
		protected void raise_AnnotationChanged(object sender, AnnotationEventArgs e)
		{
			EventHandler<AnnotationEventArgs> handler = AnnotationChanged;
			if (handler != null)
			{
				handler(sender, e);
			}
		}

		/// <summary>
		/// Event raised when a new annotation is inserted into the current page.
		/// </summary>
		public event EventHandler<AnnotationEventArgs> AnnotationInserted;

		/// <summary>
		/// Raises the <see cref="E:AnnotationInserted" /> event.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A <see cref="AnnotationEventArgs"/> that contains the event data.</param>
		protected void raise_AnnotationInserted(object sender, AnnotationEventArgs e)
		{
			EventHandler<AnnotationEventArgs> handler = AnnotationInserted;
			if (handler != null)
			{
				handler(sender, e);
			}
		}

		/// <summary>
		/// Event raised when an annotation was removed from the page.
		/// </summary>
		public event EventHandler<AnnotationEventArgs> AnnotationRemoved;

		/// <summary>
		/// Raises the <see cref="E:AnnotationRemoved" /> event.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A <see cref="AnnotationEventArgs"/> that contains the event data.</param>
		protected void raise_AnnotationRemoved(object sender, AnnotationEventArgs e)
		{
			EventHandler<AnnotationEventArgs> handler = AnnotationRemoved;
			if (handler != null)
			{
				handler(sender, e);
			}
		}

		/// <summary>
		/// Serialize all modifications that have been made to the annotations in the page.
		/// </summary>
		unsafe public void Serialize()
		{
			// A nonzero native status is turned into a managed exception by Error.ThrowIfError;
			// zero means success.
			Error.ThrowIfError(Module1.CPdfPage_SerializeAnnotations(m_pPage));
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Removes the specified annotation from this page.
		/// </summary>
		/// <param name="annotation">The annotation to delete.</param>
		/// <param name="serialize">if set to <c>true</c> then serialize immediately.</param>
		unsafe public void RemoveAnnotation(Annotation annotation, [MarshalAs(UnmanagedType.U1)] bool serialize)
		{
			// Passing false here leaves the removal unserialized until Serialize is called; the
			// single-argument overload always passes true.
			Error.ThrowIfError(Module1.CPdfPage_RemoveAnnotation(m_pPage, annotation.PdfAnnotation(), serialize));
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Removes the specified annotation from this page and immediately serializes it.
		/// </summary>
		/// <param name="annotation">The annotation to remove.</param>
		public void RemoveAnnotation(Annotation annotation)
		{
			RemoveAnnotation(annotation, true);
		}

		/// <summary>
		/// Repositions the rectangle identifying the location of <paramref name="annotation"/> on this page.
		/// </summary>
		/// <param name="annotation">The annotation to move.</param>
		/// <param name="rect">The new location of <paramref name="annotation"/>.</param>
		public void SetAnnotationRect(Annotation annotation, Rect rect)
		{
			// Rect is given to the native layer as left, bottom, right, top, so the bottom edge
			// comes before the top edge.
			SetAnnotationRect(annotation, rect.Left, rect.Bottom, rect.Right, rect.Top);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Returns the width of the border of the specified text box widget.
		/// </summary>
		/// <param name="widget">The text box widget annotation to query.</param>
		/// <returns>The border width of the text box.</returns>
		unsafe public double TextBoxBorderWidth(WidgetAnnotation widget)
		{
			double ret = Module1.CPdfPage_GetTextBoxBorderWidth(m_pPage, widget.Widget());
			GC.KeepAlive(this);
			return ret;
		}

		/// <summary>
		/// Returns the explicit rotation value of the specified widget.
		/// </summary>
		/// <param name="widget">The widget annotation to query.</param>
		/// <returns>The content rotation of the widget.</returns>
		unsafe public int WidgetContentRotation(WidgetAnnotation widget)
		{
			int ret = Module1.CPdfPage_GetWidgetContentRotation(m_pPage, widget.Widget());
			GC.KeepAlive(this);
			return ret;
		}

		/// <summary>
		/// Programmatically scroll a text box to a certain position.
		/// </summary>
		/// <param name="widget">Text box widget annotation.</param>
		/// <param name="x">horizontal scroll position.</param>
		/// <param name="y">vertical scroll position.</param>
		unsafe public void TextBoxScrollTo(WidgetAnnotation widget, double x, double y)
		{
			// No status is returned or checked here, so an out-of-range scroll position raises no
			// exception.
			Module1.CPdfPage_TextBoxScrollTo(m_pPage, widget.Widget(), x, y);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Programmatically scroll a listbox to a certain position.
		/// </summary>
		/// <param name="widget">list box widget annotation.</param>
		/// <param name="x">horizontal scroll position.</param>
		/// <param name="y">vertical scroll position.</param>
		unsafe public void ListBoxScrollTo(WidgetAnnotation widget, double x, double y)
		{
			Module1.CPdfPage_ListBoxScrollTo(m_pPage, widget.Widget(), x, y);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Programmatically collapses a combo box's dropdown.
		/// </summary>
		/// <param name="widget">combo box widget annotation to collapse.</param>
		unsafe public void ComboBoxCollapse(WidgetAnnotation widget)
		{
			Error.ThrowIfError(Module1.CPdfPage_ComboBoxCollapse(m_pPage, widget.Widget()));
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Get the value of the explicit content rotation specified in the document.
		/// </summary>
		/// <value>The <see cref="Page"/> content rotation specified in the document.</value>
		unsafe public int Rotation
		{
			get
			{
				int ret = Module1.CPdfPage_GetRotation(m_pPage);
				GC.KeepAlive(this);
				return ret;
			}
		}

		/// <summary>
		/// Rotate the page and annotations by <paramref name="degrees"/>.
		/// </summary>
		/// <param name="degrees">The rotation value; <c>0</c> leaves the page unchanged.</param>
		unsafe public void Rotate(int degrees)
		{
			// A zero rotation skips the native call entirely, so no error can come from Rotate(0).
			if (degrees != 0)
			{
				Error.ThrowIfError(Module1.CPdfPage_Rotate(m_pPage, degrees));
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Loads and caches the layout for this page.
		/// </summary>
		/// <returns>The <see cref="PageLayout"/> of this page.</returns>
		public PageLayout GetLayout()
		{
			// Passing false selects the default behaviour of the two-argument overload.
			return GetLayout(false);
		}

		/// <summary>
		/// Attempts to release the current layout for this page.
		/// </summary>
		unsafe public void ReleaseLayout()
		{
			// The native call reports no status, so a layout that cannot be released does not
			// raise an error.
			Module1.CPdfPage_ReleaseLayout(m_pPage);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Loads and caches the <see cref="PageRichText"/> that represents the text content of this page.
		/// </summary>
		/// <returns>The text rich text representation of the content of this page.</returns>
		public PageRichText GetText()
		{
			return GetText(false);
		}

		/// <summary>
		/// A value indicating whether text has been loaded for this page.
		/// </summary>
		/// <value>
		///   <c>true</c> if text has been loaded for this page; <c>false</c> if not.
		/// </value>
		unsafe public bool TextLoaded
		{
			get
			{
				bool ret = Module1.CPdfPage_IsTextLoaded(m_pPage);
				GC.KeepAlive(this);
				return ret;
			}
		}

		internal void NotifyContentChanged(
			[MarshalAs(UnmanagedType.U1)]
			bool layoutInvalidated,
			[MarshalAs(UnmanagedType.U1)]
			bool foregroundElementChanged)
		{
			EventHandler<PageContentChangedEventArgs> handler;
			// The event args are built even when nobody is subscribed, so the two flags always
			// reach handlers exactly as the native side reported them.
			PageContentChangedEventArgs e = new PageContentChangedEventArgs(layoutInvalidated, foregroundElementChanged);
			handler = ContentChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		unsafe internal void NotifyAnnotationChanged(CPdfAnnotation* annotation)
		{
			EventHandler<AnnotationEventArgs> handler;
			// A new managed Annotation wrapper is created for each notification, so handlers
			// should compare annotations through their native pointers rather than by reference.
			AnnotationEventArgs e = new AnnotationEventArgs(Annotation.Create(annotation));
			handler = AnnotationChanged;
			if (handler != null)
			{
				handler(this, e);
			}
			GC.KeepAlive(this);
		}

		unsafe internal void NotifyAnnotationInserted(CPdfAnnotation* annotation)
		{
			EventHandler<AnnotationEventArgs> handler;
			AnnotationEventArgs e = new AnnotationEventArgs(Annotation.Create(annotation));
			handler = AnnotationInserted;
			if (handler != null)
			{
				handler(this, e);
			}
			GC.KeepAlive(this);
		}

		unsafe internal void NotifyAnnotationRemoved(CPdfAnnotation* annotation)
		{
			EventHandler<AnnotationEventArgs> handler;
			AnnotationEventArgs e = new AnnotationEventArgs(Annotation.Create(annotation));
			handler = AnnotationRemoved;
			if (handler != null)
			{
				handler(this, e);
			}
			GC.KeepAlive(this);
		}

		internal void NotifySizeChanged()
		{
			EventHandler<EventArgs> handler;
			EventArgs e = EventArgs.Empty;
			handler = SizeChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		internal void NotifyOCVisibilityChanged()
		{
			EventHandler<EventArgs> handler;
			EventArgs e = EventArgs.Empty;
			handler = OptionalContentVisibilityChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// This attribute lets OnDispose catch access violations and similar corrupted-state
		/// exceptions from native teardown; the bVal flag is not read.
		/// </summary>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bVal)
		{
			OnDispose();
		}

		/// <summary>
		/// Release all resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// The finalizer is suppressed only after Dispose(true) returns, so if OnDispose throws
			// the finalizer still runs later.
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}

		#region Private Members/Attributes
		// The Document object this page belongs to.
		private Document mDocument;

		// A pointer to the native CPdfPage instance being wrapped.
		unsafe private CPdfPage* m_pPage;

		// A pointer to the native observer instance wrapping page events.
		unsafe private IPdfPageObserver* m_pObserver;
		#endregion
	}
}
