using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace PDF
{
    public partial class Outline
    {
        /// <summary>
        /// The outline of the document: its items are loaded, and the document's outline events keep
        /// them in step until Close.
        /// </summary>
        internal unsafe Outline(Document document)
        {
            mDocument = document;
            CPdfOutline* outline;
            Error.ThrowIfError(Module1.CPdfOutline_Create(document.PdfDocument(), &outline));
            GC.KeepAlive(document);
            m_pOutline = outline;
            mReloadedEventHandler = OnOutlineReloaded;
            mItemChangedEventHandler = OnOutlineItemChanged;
            mItemDeletedEventHandler = OnOutlineItemDeleted;
            // An inserted item reloads the lists.
            mItemInsertedEventHandler = OnOutlineReloaded;
            mItemMovedEventHandler = OnOutlineItemMoved;
            mDocument.OutlineReloaded += mReloadedEventHandler;
            mDocument.OutlineItemChanged += mItemChangedEventHandler;
            mDocument.OutlineItemDeleted += mItemDeletedEventHandler;
            mDocument.OutlineItemInserted += mItemInsertedEventHandler;
            mDocument.OutlineItemMoved += mItemMovedEventHandler;
            LoadItems();
        }

        private unsafe void LoadItems()
        {
            CPdfOutlineItem* item;
            for (ulong i = 0; (item = Module1.CPdfOutline_GetItem(m_pOutline, null, i)) != null; i++)
                mItems.Add(new Item(this, item));
            GC.KeepAlive(this);
        }

        private unsafe void ReleaseUnmanaged()
        {
            if (m_pOutline != null)
            {
                Close();
                Module1.Release(m_pOutline);
                m_pOutline = null;
            }
        }

        public partial class Item
        {
            /// <summary>
            /// Wraps a native item (owning one reference to it) and loads its children.
            /// </summary>
            internal unsafe Item(Outline outline, CPdfOutlineItem* item)
            {
                mOutline = new WeakReference<Outline>(outline);
                m_pItem = item;
                CPdfOutlineItem* child;
                for (ulong i = 0; (child = Module1.CPdfOutline_GetItem(outline.m_pOutline, (CPdfOutlineContainer*)item, i)) != null; i++)
                    mChildren.Add(new Item(outline, child));
                GC.KeepAlive(outline);
            }

            /// <summary>
            /// Like DeleteSuccessorItem: the parent at the end of the path inserts the item at the last
            /// index and raises Add.
            /// </summary>
            internal void InsertSuccessorItem(IList<int> indexPath, int indexLevel, Item item)
            {
                int index = indexPath[indexLevel];
                if (indexPath.Count > indexLevel + 1)
                {
                    mChildren[index].InsertSuccessorItem(indexPath, indexLevel + 1, item);
                }
                else
                {
                    mChildren.Insert(index, item);
                    raise_CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
                }
                GC.KeepAlive(this);
            }

            private unsafe void ReleaseUnmanaged()
            {
                if (m_pItem != null)
                {
                    Module1.Release(m_pItem);
                    m_pItem = null;
                }
            }
        }
    }
}
