/*
 * Defines read-only payloads for document events: page ranges, restored pages with optional
 * rectangles, a start page with object ids, outline-style index paths and moves, undo/redo state
 * changes and error codes. Each value is set once in a constructor and exposed through a getter
 * only. List arguments are stored as the references passed in, so later changes by the caller
 * remain visible through the properties.
 */
using System;

namespace PDF
{
    public class PageRangeEventArgs : EventArgs
    {
        /// <summary>
        /// No ordering check is made, so FromPage may be greater than ToPage if a caller passes
        /// them that way.
        /// </summary>
        private int mFromPage, mToPage;

        public int FromPage
        {
            get
            {
                return mFromPage;
            }
        }

        public int ToPage
        {
            get
            {
                return mToPage;
            }
        }

        public PageRangeEventArgs(int from, int to)
        {
            mFromPage = from;
            mToPage = to;
        }
    }

    public class PagesRestoredEventArgs : PageRangeEventArgs
    {
        /// <summary>
        /// Nullable, so a restore can report pages without a rectangle. null means none was
        /// supplied.
        /// </summary>
        private Rect? mStartPageRect;
        private Rect? mEndPageRect;

        /// <summary>
        /// startPage and endPage are passed to the base class, where they become FromPage and
        /// ToPage.
        /// </summary>
        public PagesRestoredEventArgs(int startPage, int endPage, Rect? startPageRect, Rect? endPageRect) : base(startPage, endPage)
        {
            mStartPageRect = startPageRect;
            mEndPageRect = endPageRect;
        }

        public Rect? StartPageRect
        {
            get
            {
                return mStartPageRect;
            }
        }

        public Rect? EndPageRect
        {
            get
            {
                return mEndPageRect;
            }
        }
    }

    public class PageRangeIdsEventArgs : EventArgs
    {
        private int mFromPage;
        /// <summary>
        /// Holds the caller's list itself, so neither its length nor its contents are tied to
        /// FromPage.
        /// </summary>
        private System.Collections.Generic.IList<ObjectId> mIds;

        public int FromPage
        {
            get
            {
                return mFromPage;
            }
        }

        public System.Collections.Generic.IList<ObjectId> Ids
        {
            get
            {
                return mIds;
            }
        }

        public PageRangeIdsEventArgs(int from, System.Collections.Generic.IList<ObjectId> ids)
        {
            mFromPage = from;
            mIds = ids;
        }
    }

    public class IndexPathEventArgs : EventArgs
    {
        /// <summary>
        /// The list reference is stored directly, and a null argument yields a null IndexPath.
        /// </summary>
        private System.Collections.Generic.IList<int> mIndexPath;

        public System.Collections.Generic.IList<int> IndexPath
        {
            get
            {
                return mIndexPath;
            }
        }

        public IndexPathEventArgs(System.Collections.Generic.IList<int> indexPath)
        {
            mIndexPath = indexPath;
        }
    }

    public class IndexPathMoveEventArgs : EventArgs
    {
        private System.Collections.Generic.IList<int> mSrcIndexPath;
        /// <summary>
        /// Source and destination are separate references, so they can be the same list if the
        /// caller passes it twice.
        /// </summary>
        private System.Collections.Generic.IList<int> mDstIndexPath;

        public System.Collections.Generic.IList<int> Source
        {
            get
            {
                return mSrcIndexPath;
            }
        }

        public System.Collections.Generic.IList<int> Destination
        {
            get
            {
                return mDstIndexPath;
            }
        }

        public IndexPathMoveEventArgs(System.Collections.Generic.IList<int> srcIndexPath, System.Collections.Generic.IList<int> dstIndexPath)
        {
            mSrcIndexPath = srcIndexPath;
            mDstIndexPath = dstIndexPath;
        }
    }

    public class StateChangeEventArgs : EventArgs
    {
        private Dictionary mData;
        /// <summary>
        /// Records the direction of the state change as passed to the constructor.
        /// </summary>
        private bool mBackward;

        public StateChangeEventArgs(Dictionary userData, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool backward)
        {
            mData = userData;
            mBackward = backward;
        }

        public Dictionary UserData
        {
            get
            {
                return mData;
            }
        }

        public bool Backward
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                // Copies the field to a local before returning, which has the same effect as
                // returning the field directly.
                bool retVal = mBackward;
                return retVal;
            }
        }
    }

    /// <summary>
    /// Unlike the other payloads in this file, this type does not derive from EventArgs.
    /// </summary>
    public class ErrorOccurredEventArgs
    {
        public ErrorOccurredEventArgs(ErrorCode error)
        {
            mErrorCode = error;
        }

        public ErrorCode ErrorCode
        {
            get
            {
                return mErrorCode;
            }
        }

        private ErrorCode mErrorCode;
    }
}
