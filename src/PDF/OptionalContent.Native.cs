using System;

namespace PDF
{
    public partial class OptionalContent
    {
        /// <summary>
        /// Creates the optional content of the document; its native observer is a GCHandle slot
        /// holding a weak reference to this object.
        /// </summary>
        internal unsafe OptionalContent(Document document)
        {
            mDocument = document;
            UnicodeCell* observer = Module1.AllocOptionalContentHandle((UnicodeCell*)Module1.@new(8));
            Module1.WriteOptionalContentWeakRef(observer, new WeakReference<OptionalContent>(this));
            m_pOptionalContentObserver = (CPdfOptionalContentObserver*)observer;
            CPdfOptionalContent* content;
            Error.ThrowIfError(NativeMethods._PdfOptionalContent(document.PdfDocument(), m_pOptionalContentObserver, &content));
            m_pOptionalContent = content;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The root of the layer tree, made on first access: its kids are the layers and labels in
        /// the order of the default configuration, then the layers it does not order.
        /// </summary>
        public unsafe Item Items
        {
            get
            {
                if (null == mItems)
                    mItems = new Item(this, NativeMethods._OCGTreeRoot(m_pOptionalContent));
                GC.KeepAlive(this);
                return mItems;
            }
        }

        /// <summary>
        /// Called by the native observer when the configuration changed.
        /// </summary>
        internal unsafe void OnConfigurationChanged()
        {
            Module1.NotifyConfigurationChanged(m_pOptionalContentObserver, mItems);
            GC.KeepAlive(this);
        }

        private unsafe void ReleaseUnmanaged()
        {
            if (null != m_pOptionalContent)
            {
                NativeMethods._ReleaseOptionalContent(m_pOptionalContent);
                m_pOptionalContent = null;
            }
            if (null != m_pOptionalContentObserver)
            {
                Module1.FreeOptionalContentHandle((UnicodeCell*)m_pOptionalContentObserver);
                Module1.delete(m_pOptionalContentObserver, 8UL);
                m_pOptionalContentObserver = null;
            }
        }

        public partial class Item
        {
            /// <summary>
            /// Wraps a native tree node and, recursively, its kids; the item listens to the
            /// container's VisibilityChanged until Close.
            /// </summary>
            internal unsafe Item(OptionalContent container, CPdfOCGTree* tree)
            {
                mContainer = container;
                m_pTree = tree;
                ulong count = NativeMethods._OCGTreeKidCount(tree);
                for (ulong i = 0; i < count; ++i)
                    mKids.Add(new Item(container, NativeMethods._OCGTreeKid(tree, i)));
                mVisibilityChangedHandler = OnVisibilityChanged;
                container.VisibilityChanged += mVisibilityChangedHandler;
                GC.KeepAlive(this);
            }

            /// <summary>
            /// The layer's name, or the label's text; null for the root.
            /// </summary>
            public unsafe string Name
            {
                get
                {
                    string name = NativeMethods._OCGTreeName(m_pTree);
                    GC.KeepAlive(this);
                    return name;
                }
            }

            /// <summary>
            /// Whether the layer is visible now; false for labels and the root.
            /// </summary>
            public unsafe bool IsTurnedOn
            {
                get
                {
                    bool on = NativeMethods._OCGTreeIsTurnedOn(m_pTree);
                    GC.KeepAlive(this);
                    return on;
                }
            }

            private unsafe void ReleaseUnmanaged()
            {
                if (null != m_pTree)
                {
                    NativeMethods._ReleaseOCGTree(m_pTree);
                    m_pTree = null;
                }
            }
        }
    }
}
