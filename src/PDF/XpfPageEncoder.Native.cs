using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace PDF
{
    public partial class XpfPageEncoder
    {
        /// <summary>
        /// Encodes the specified page as a FixedPage of the media size (the page's size times the scaling
        /// factor unless set): the page rendered at the encoder's resolution, centered, then with
        /// <paramref name="useGlyphs"/> its text as glyphs, leaving out the specified hidden groups.
        /// </summary>
        /// <param name="page">Source page from which to encode to FixedPage.</param>
        /// <param name="hiddenGroups">List of invisible optional content group object ids.</param>
        /// <param name="xmlWriter">Output for the FixedPage.</param>
        /// <param name="cancelationToken">Signal to cancel the conversion.</param>
        /// <param name="useGlyphs">If set, the text is also written as Glyphs elements.</param>
        public unsafe void Encode(Page page, ISet<ObjectId> hiddenGroups, System.Xml.XmlWriter xmlWriter,
            CancellationToken cancelationToken, bool useGlyphs)
        {
            cancelationToken.ThrowIfCancellationRequested();
            // The page's size in XPS units of 1/96 inch.
            double width, height;
            Error.ThrowIfError(NativeMethods._PdfPageSize(page.PdfPage(), &width, &height));
            width = width / 72.0 * 96.0;
            height = height / 72.0 * 96.0;
            double mediaWidth = mMediaWidth ?? width * m_nScalingFactor;
            double mediaHeight = mMediaHeight ?? height * m_nScalingFactor;
            if (Orientation == XpsPageOrientation.Landscape ? mediaWidth < mediaHeight : Orientation == XpsPageOrientation.Portrait && mediaWidth > mediaHeight)
            {
                double swap = mediaWidth;
                mediaWidth = mediaHeight;
                mediaHeight = swap;
            }
            double scale = ScalingMode == XpsPageScalingMode.FitToPage ? Math.Min(mediaWidth / width, mediaHeight / height) : m_nScalingFactor;
            double x = (mediaWidth - width * scale) / 2.0;
            double y = (mediaHeight - height * scale) / 2.0;

            TextSegmentHandle* hidden = Module1.NativeOf<TextSegmentHandle>(hiddenGroups);
            try
            {
                TPdfBitmap* rendered;
                Error.ThrowIfError(NativeModule.RenderPage(page.PdfPage(), hidden, m_nHorizontalDpi * scale, m_nVerticalDpi * scale, &rendered));
                xmlWriter.WriteStartElement("FixedPage", "http://schemas.microsoft.com/xps/2005/06");
                xmlWriter.WriteAttributeString("Width", mediaWidth.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteAttributeString("Height", mediaHeight.ToString(CultureInfo.InvariantCulture));
                using (Bitmap bitmap = new Bitmap(rendered))
                {
                    AddFragment((int)Math.Round(x / 96.0 * m_nHorizontalDpi), (int)Math.Round(y / 96.0 * m_nVerticalDpi), bitmap, xmlWriter);
                }
                cancelationToken.ThrowIfCancellationRequested();
                if (useGlyphs)
                {
                    Error.ThrowIfError(NativeModule.EncodeGlyphs(page.PdfPage(), hidden, xmlWriter, scale, x, y));
                }
                OnPostEncode(mediaWidth, mediaHeight, xmlWriter);
                xmlWriter.WriteEndElement();
            }
            finally
            {
                Module1.Release(hidden);
            }
            GC.KeepAlive(page);
            GC.KeepAlive(this);
        }
    }
}
