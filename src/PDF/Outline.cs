/*
 * Mirrors a document's native outline as a tree of managed Item objects whose collection and
 * property notifications a UI can bind to. Document events report changes by index path: the first
 * entry selects a top-level item in mItems and each later entry selects a child one level deeper.
 * The handlers walk such a path through Item's recursive Successor methods and raise
 * CollectionChanged on the list that actually changed. Commands such as SelectItem,
 * DeleteSelectedItems, MoveSelectedItems and RevertChanges only call the native outline; the
 * managed tree here changes only through the event handlers. Close detaches the stored handlers
 * from the document.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.ExceptionServices;

namespace PDF
{
    public partial class Outline
        : IEnumerable, INotifyCollectionChanged, IDisposable
    {
        private Document mDocument;

        unsafe private CPdfOutline* m_pOutline = null;

        public virtual event NotifyCollectionChangedEventHandler CollectionChanged;

        protected virtual void raise_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (CollectionChanged != null)
                CollectionChanged(sender, e);
        }

        #region EventHandlers
        /// <summary>
        /// Delegates kept so that Close can unsubscribe exactly these instances from mDocument's
        /// outline events.
        /// </summary>
        private EventHandler mReloadedEventHandler;
        private EventHandler<IndexPathEventArgs> mItemChangedEventHandler;
        private EventHandler<IndexPathEventArgs> mItemDeletedEventHandler;
        private EventHandler<IndexPathEventArgs> mItemInsertedEventHandler;
        private EventHandler<IndexPathMoveEventArgs> mItemMovedEventHandler;
        #endregion

        /// <summary>
        /// Top-level items only; deeper items live in each Item's mChildren.
        /// </summary>
        private List<Item> mItems = new List<Item>();

        public Document Document
        {
            get { return mDocument; }//gets the document
        }

        internal void Reload()
        {
            // The list is cleared and a Reset is sent before LoadItems runs, so listeners discard
            // their view before the new items arrive.
            mItems.Clear();
            raise_CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            LoadItems();
        }

        public unsafe void SelectItem(Outline.Item item)
        {
            // item must not be null, since its native pointer is read before the call.
            Error.ThrowIfError(Module1.CPdfOutline_SelectItem(m_pOutline, item.PdfOulineItem));
            GC.KeepAlive(this);
        }

        public unsafe void DeleteSelectedItems()
        {
            Error.ThrowIfError(Module1.CPdfOutline_DeleteSelectedItems(m_pOutline));
            GC.KeepAlive(this);
        }

        public unsafe void MoveSelectedItems(Outline.Item parent, int index)
        {
            // A null parent becomes a null container pointer. The index is widened to ulong, so a
            // negative index turns into a huge value: -1 becomes 18446744073709551615.
            CPdfOutlineItem* pParent = (parent != null) ? parent.PdfOulineItem : null;
            Error.ThrowIfError(Module1.CPdfOutline_MoveSelectedItems(m_pOutline, (CPdfOutlineContainer*)pParent, (ulong)index));
            GC.KeepAlive(this);
        }

        public virtual IEnumerator GetEnumerator()
        {
            // Enumerates top-level items only; changing mItems during enumeration invalidates the
            // enumerator.
            IEnumerator enu = mItems.GetEnumerator();
            GC.KeepAlive(this);
            return enu;
        }

        public unsafe void RevertChanges()
        {
            Error.ThrowIfError(Module1.CPdfOutline_RevertChanges(m_pOutline));
            GC.KeepAlive(this);
        }

        internal void Close()
        {
            // mItems is left as it is; only the subscriptions are removed.
            mDocument.OutlineReloaded -= mReloadedEventHandler;
            mDocument.OutlineItemChanged -= mItemChangedEventHandler;
            mDocument.OutlineItemDeleted -= mItemDeletedEventHandler;
            mDocument.OutlineItemInserted -= mItemInsertedEventHandler;
            mDocument.OutlineItemMoved -= mItemMovedEventHandler;
            GC.KeepAlive(this);
        }

        private void OnOutlineReloaded(object sender, EventArgs e)
        {
            Reload();
        }

        private void OnOutlineItemMoved(object sender, IndexPathMoveEventArgs e)
        {
            IList<int> srcIndexPath = e.Source;
            IList<int> dstIndexPath = e.Destination;

            // An empty path on either side would throw here; every path needs at least a top-level
            // index.
            int srcIndex = srcIndexPath[0];
            int dstIndex = dstIndexPath[0];

            // When a path has more than one entry, this is the top-level ancestor of the moved
            // item and not the item itself.
            Item item = mItems[srcIndex];

            if (srcIndexPath.Count == dstIndexPath.Count)
            {
                int count = srcIndexPath.Count;
                // Same-level move within the top list. For example, src [2] and dst [0] remove
                // mItems[2], insert it at 0, and send one Move with new index 0 and old index 2.
                if (count == 1)
                {
                    mItems.RemoveAt(srcIndex);
                    mItems.Insert(dstIndex, item);
                    raise_CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, item, dstIndex, srcIndex));
                    return;
                }
                int j;
                // Compares every entry except the last. If src [1,3,2] and dst [1,3,0] agree up to
                // the last entry, then j reaches 2, and MoveSuccessorItem reorders the children of
                // mItems[1]'s child 3 from index 2 to 0.
                for (j = 0; j < count - 1; ++j)
                {
                    if (srcIndexPath[j] != dstIndexPath[j])
                        break;
                }
                if (j == count - 1)
                {
                    item.MoveSuccessorItem(srcIndexPath, dstIndexPath[count - 1], 1);
                    GC.KeepAlive(this);
                    return;
                }
            }

            // Otherwise the move is a removal followed by an insertion. The destination path is
            // applied to the tree after the source item is already gone. For example, src [0,1]
            // and dst [2] take child 1 out of mItems[0] and then add it at mItems index 2.
            if (srcIndexPath.Count > 1)
            {
                item = item.DeleteSuccessorItem(srcIndexPath, 1);
            }
            else
            {
                mItems.RemoveAt(srcIndex);
                raise_CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, srcIndex));
            }

            if (dstIndexPath.Count > 1)
            {
                // The insertion is delegated to the top-level item at dstIndex, starting at path
                // level 1.
                mItems[dstIndex].InsertSuccessorItem(dstIndexPath, 1, item);
            }
            else
            {
                mItems.Insert(dstIndex, item);
                raise_CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, dstIndex));
            }
        }

        private void OnOutlineItemDeleted(object sender, IndexPathEventArgs e)
        {
            IList<int> indexPath = e.IndexPath;
            int index = indexPath[0];
            Item item = mItems[index];
            // Path [3] removes top-level item 3 with a Remove event; path [3,0] lets mItems[3]
            // remove its child 0 and raise the event itself.
            if (indexPath.Count > 1)
            {
                item.DeleteSuccessorItem(indexPath, 1);
            }
            else
            {
                mItems.RemoveAt(index);
                raise_CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
            }
        }

        private void OnOutlineItemChanged(object sender, IndexPathEventArgs e)
        {
            IList<int> indexPath = e.IndexPath;
            int index = indexPath[0];
            // Starting at level 1 means path [2] refreshes mItems[2] itself, while path [2,1]
            // refreshes that item's child 1.
            mItems[index].RefreshSuccessorItem(indexPath, 1);
            GC.KeepAlive(this);
        }

        #region IDisposable メンバ
        ~Outline()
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

        public partial class Item
            : IEnumerable, INotifyCollectionChanged, INotifyPropertyChanged, IDisposable
        {
            private List<Item> mChildren = new List<Item>();
            /// <summary>
            /// Weak link, so an item does not keep its Outline alive. It starts null and must be
            /// set before the Outline property is read, because TryGetTarget is called on it.
            /// </summary>
            private WeakReference<Outline> mOutline = null;

            unsafe private CPdfOutlineItem* m_pItem = null;

            public virtual event PropertyChangedEventHandler PropertyChanged;

            protected virtual void raise_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (PropertyChanged != null)
                    PropertyChanged(sender, e);
            }

            public Outline Outline
            {
                get
                {
                    Outline outline = null;
                    if (mOutline.TryGetTarget(out outline))
                    {
                        GC.KeepAlive(this);
                        return outline;
                    }
                    // Reached once the Outline has been collected.
                    return null;
                }
            }

            public virtual IEnumerator GetEnumerator()
            {
                IEnumerator enu = mChildren.GetEnumerator();
                GC.KeepAlive(this);
                return enu;
            }

            public unsafe Action Action
            {
                // Write-only. A null value passes a null native action, so the native item gets no
                // action.
                set
                {
                    CPdfAction* pAction = null;
                    if (value != null)
                        pAction = value.PdfAction;
                    Error.ThrowIfError(Module1.CPdfOutlineItem_SetAction(m_pItem, pAction));
                    GC.KeepAlive(this);
                }
            }

            public unsafe bool Bold
            {
                set
                {
                    Error.ThrowIfError(Module1.CPdfOutlineItem_SetBold(m_pItem, value));
                    GC.KeepAlive(this);
                }
            }

            public unsafe bool Italic
            {
                set
                {
                    Error.ThrowIfError(Module1.CPdfOutlineItem_SetItalic(m_pItem, value));
                    GC.KeepAlive(this);
                }
            }

            public unsafe UInt32 Color
            {
                // The 32-bit value goes to the native call unchanged; its colour layout is not
                // interpreted here.
                set
                {
                    Error.ThrowIfError(Module1.CPdfOutlineItem_SetColor(m_pItem, value));
                    GC.KeepAlive(this);
                }
            }

            public unsafe CPdfOutlineItem* PdfOulineItem
            {
                get { return m_pItem; }
            }

            public void SetActionSequence(ActionSequence actionSequence)
            {
                if (actionSequence == null)
                    this.Action = null;
                else
                    this.Action = actionSequence.CreateCompositeAction(this.Outline.Document);
                GC.KeepAlive(this);
            }

            public unsafe void Click()
            {
                Error.ThrowIfError(Module1.CPdfOutlineItem_Click(m_pItem));
                GC.KeepAlive(this);
            }

            public virtual event NotifyCollectionChangedEventHandler CollectionChanged;
            protected virtual void raise_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                if (CollectionChanged != null)
                    CollectionChanged(sender, e);
            }

            /// <summary>
            /// Follows indexPath from indexLevel down and removes the entry that the last index
            /// names from its direct parent, which raises Remove. It returns the removed item so
            /// the caller can insert it elsewhere. For example, on mItems[0] with [0,2,1] at level
            /// 1, the call recurses into child 2 and removes that child's child 1.
            /// </summary>
            internal Item DeleteSuccessorItem(IList<int> indexPath, int indexLevel)
            {
                Item item;
                int index = indexPath[indexLevel];
                item = mChildren[index];
                if (indexPath.Count > indexLevel + 1)
                {
                    Item deleted = item.DeleteSuccessorItem(indexPath, indexLevel + 1);
                    GC.KeepAlive(this);
                    return deleted;
                }
                else
                {
                    mChildren.RemoveAt(index);
                    raise_CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
                    return item;
                }
            }

            /// <summary>
            /// Only the source path is followed. dstIndex is used in the final parent's list, so
            /// source and destination share that parent.
            /// </summary>
            internal void MoveSuccessorItem(IList<int> srcIndexPath, int dstIndex, int indexLevel)
            {
                Item item;
                int index = srcIndexPath[indexLevel];
                item = mChildren[index];
                if (srcIndexPath.Count > indexLevel + 1)
                {
                    item.MoveSuccessorItem(srcIndexPath, dstIndex, indexLevel + 1);
                    return;
                }
                else
                {
                    mChildren.RemoveAt(index);
                    mChildren.Insert(dstIndex, item);
                    raise_CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, item, dstIndex, index));
                }

            }

            internal void RefreshSuccessorItem(IList<int> indexPath, int indexLevel)
            {
                // Compared against Count rather than Count-1, so when the path is used up, the
                // item reached is the one that refreshes.
                if (indexPath.Count > indexLevel)
                {
                    int index = indexPath[indexLevel];
                    mChildren[index].RefreshSuccessorItem(indexPath, indexLevel + 1);
                }
                else
                {
                    raise_PropertyChanged(this, new PropertyChangedEventArgs(null));//all properties have changed
                }
            }

            #region IDisposable メンバ
            ~Item()
            {
                Dispose( false );
            }

            [HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose(bool disposing)
            {
                // The disposing flag is not checked; both dispose paths just call
                // ReleaseUnmanaged.
                ReleaseUnmanaged();
            }

            public void Dispose()
            {
                Dispose( true );
                GC.SuppressFinalize(this);
                GC.KeepAlive(this);
            }
            #endregion
        }
    }
}
