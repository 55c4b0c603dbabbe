/*
 * Serializes a page into XPS FixedPage markup through an XmlWriter, with resolution, scaling,
 * orientation and an optional media size set through properties that reject non-positive values.
 * Bitmaps are written by AddFragment, which hands each image to the Resources collection and
 * writes a rectangular Path filled by an ImageBrush, converting pixel positions into 1/96-inch
 * units with the DPI values. Resources must be set before AddFragment runs, because it is used
 * there without a null check. Derived encoders can append markup through OnPostEncode and test
 * optional content visibility through IsOptionalContentHidden.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace PDF
{
    /// <summary>
    /// Inheritable encoder serializing a PDF.Page to XPS FixedPage markup.
    /// </summary>
    public partial class XpfPageEncoder
    {
        /// <summary>
        /// Receives every bitmap that AddFragment writes and returns the URI that the ImageBrush
        /// markup points to.
        /// </summary>
        private IXpsResources m_pResources;
        /// <summary>
        /// Pixels per inch of the bitmaps passed to AddFragment; dividing by these turns pixel
        /// positions into inches before they are scaled to 96 units per inch.
        /// </summary>
        private int m_nHorizontalDpi;
        private int m_nVerticalDpi;
        private double m_nScalingFactor;
        /// <summary>
        /// Null means no media size has been set; a present value must be positive.
        /// </summary>
        private double? mMediaWidth;
        private double? mMediaHeight;

        public XpsPageScalingMode ScalingMode;

        public XpsPageOrientation Orientation;

        public XpfPageEncoder()
        {
            // Defaults are 150 dpi both ways, no extra scaling, Custom scaling mode and Auto
            // orientation.
            m_nHorizontalDpi = 150;
            m_nVerticalDpi = 150;
            m_nScalingFactor = 1.0;
            ScalingMode = XpsPageScalingMode.Custom;
            Orientation = XpsPageOrientation.Auto;
        }

        public IXpsResources Resources
        {
            get
            {
                return m_pResources;
            }
            set
            {
                m_pResources = value;
            }
        }

        public int HorizontalDpi
        {
            get
            {
                return m_nHorizontalDpi;
            }
            set
            {
                // Zero would turn AddFragment's coordinates into infinities, and a negative value
                // would mirror them, so both are rejected.
                if (value <= 0) throw new ArgumentOutOfRangeException();
                m_nHorizontalDpi = value;
            }
        }

        public int VerticalDpi
        {
            get
            {
                return m_nVerticalDpi;
            }
            set
            {
                if (value <= 0) throw new ArgumentOutOfRangeException();
                m_nVerticalDpi = value;
            }
        }

        public double ScalingFactor
        {
            get
            {
                return m_nScalingFactor;
            }
            set
            {
                if (value <= 0) throw new ArgumentOutOfRangeException();
                m_nScalingFactor = value;
            }
        }

        public double? MediaWidth
        {
            get
            {
                return mMediaWidth;
            }
            set
            {
                // Null clears the size; only a present value is range-checked.
                if (value != null && value.Value <= 0) throw new ArgumentOutOfRangeException();
                mMediaWidth = value;
            }
        }

        public double? MediaHeight
        {
            get
            {
                return mMediaHeight;
            }
            set
            {
                if (value != null && value.Value <= 0) throw new ArgumentOutOfRangeException();
                mMediaHeight = value;
            }
        }

        /// <summary>
        /// Encodes the specified page, leaving out the specified hidden groups,
        /// while writing output to the specified <paramref name="xmlWriter"/>.
        /// </summary>
        /// <param name="page">Source page from which to encode to FixedPage.</param>
        /// <param name="hiddenGroups">List of invisible optional content group object ids.</param>
        /// <param name="xmlWriter">Output for the FixedPage.</param>
        /// <param name="cancelationToken">Signal to cancel the conversion.</param>
        public void Encode(Page page, ISet<ObjectId> hiddenGroups, System.Xml.XmlWriter xmlWriter,
            System.Threading.CancellationToken cancelationToken)
        {
            Encode(page, hiddenGroups, xmlWriter, cancelationToken, false);
        }

        protected int AddFragment(int hoffset, int voffset, Bitmap bitmap, System.Xml.XmlWriter xmlWriter)
        {
            // Create missing resources
            ObjectId bitmapId = ObjectId.InvalidObjectId;
            // Passes the invalid object id rather than a source object id, together with both DPI
            // values and the RGB format.
            Uri uriImageSource = m_pResources.AddImage(bitmapId, bitmap, m_nHorizontalDpi, m_nVerticalDpi, XpsPixelFormat.RGB);

            // Pixel offsets become XPS units of 1/96 inch: at 150 dpi, a 300 px offset is 2
            // inches, which gives 192.0.
            double y = ((double)voffset / (double)m_nVerticalDpi) * 96.0;
            double x = ((double)hoffset / (double)m_nHorizontalDpi) * 96.0;

            // Size uses the same conversion, so a 1500 px wide bitmap at 150 dpi spans 960.0
            // units.
            double bitmapWidth = bitmap.Width;
            bitmapWidth = (bitmapWidth / ((double)m_nHorizontalDpi)) * 96.0;

            double bitmapHeight = bitmap.Height;
            bitmapHeight = (bitmapHeight / ((double)m_nVerticalDpi)) * 96.0;

            xmlWriter.WriteStartElement("Path");
            var ystop = bitmapHeight + y;
            var xstop = bitmapWidth + x;
            // Closed rectangle traced from the top-left corner clockwise; InvariantCulture keeps
            // '.' as the decimal separator whatever the current culture is, and F prints two
            // decimals.
            xmlWriter.WriteAttributeString("Data",
                  String.Format(System.Globalization.CultureInfo.InvariantCulture, " M {0:F},{1:F}", new object[2] { x, y })
                + String.Format(System.Globalization.CultureInfo.InvariantCulture, " L {0:F},{1:F}", new object[2] { xstop, y })
                + String.Format(System.Globalization.CultureInfo.InvariantCulture, " L {0:F},{1:F}", new object[2] { xstop, ystop })
                + String.Format(System.Globalization.CultureInfo.InvariantCulture, " L {0:F},{1:F} Z", new object[2] { x, ystop }));
            xmlWriter.WriteStartElement("Path.Fill");
            xmlWriter.WriteStartElement("ImageBrush");
            xmlWriter.WriteAttributeString("ImageSource", uriImageSource.ToString());
            // The Viewbox covers the whole image in the same units as the Viewport, and both are
            // the same size, so the image fills the rectangle exactly with no tiling.
            xmlWriter.WriteAttributeString("Viewbox", String.Format(System.Globalization.CultureInfo.InvariantCulture,
                "0,0,{0:F},{1:F}", bitmapWidth, bitmapHeight));
            xmlWriter.WriteAttributeString("ViewboxUnits", "Absolute");
            xmlWriter.WriteAttributeString("Viewport", String.Format(System.Globalization.CultureInfo.InvariantCulture,
                "{0:F},{1:F},{2:F},{3:F}", new object[4] { x, y, bitmapWidth, bitmapHeight }));
            xmlWriter.WriteAttributeString("ViewportUnits", "Absolute");
            xmlWriter.WriteAttributeString("TileMode", "None");
            xmlWriter.WriteEndElement(); // ImageBrush
            xmlWriter.WriteEndElement(); // Path.Fill
            xmlWriter.WriteEndElement(); // Path

            // Keeps the encoder reachable until all of the markup is written.
            GC.KeepAlive(this);

            // Always returns 0, so the result never reports a failure.
            return 0;
        }

        /// <summary>
        /// Empty by default; derived encoders override it to write extra markup using the media
        /// width and height.
        /// </summary>
        protected virtual void OnPostEncode(double mediaWidth, double mediaHeight, System.Xml.XmlWriter xmlWriter)
        {
        }

        [return: MarshalAs(UnmanagedType.U1)]
        protected static unsafe bool IsOptionalContentHidden(CPdfDocument* document, TextSegmentHandle* hiddenOCGroups, CPdfObject* oc)
        {
            // The document is passed as its base type, and the native call decides visibility from
            // the list of hidden groups.
            return NativeModule.IsOptionalContentHidden((CPdfDocumentBase*)document, hiddenOCGroups, oc);
        }

    }
}
