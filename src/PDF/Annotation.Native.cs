/*
 * Builds managed wrappers for native annotations. Create asks the native side for the annotation's
 * type and picks the matching subclass, so a caller gets, for example, a LinkAnnotation for a link
 * rather than the base class. Each wrapper takes over the reference handed in, and the dispose
 * helper gives it back.
 */
using System;

namespace PDF
{
    public unsafe partial class Annotation
    {
        /// <summary>
        /// Wraps the native annotation and takes over the reference handed in; Dispose releases it once.
        /// </summary>
        public Annotation(CPdfAnnotation* annotation)
        {
            m_pAnnotation = annotation;
        }

        /// <summary>
        /// Wraps the native annotation in the subclass of its native type.
        /// </summary>
        internal static Annotation Create(CPdfAnnotation* annotation)
        {
            switch (Module1.CPdfAnnotation_GetType(annotation))
            {
                case CPdfAnnotation.TType.Link: return new LinkAnnotation(annotation);
                case CPdfAnnotation.TType.Popup: return new PopupAnnotation(annotation);
                case CPdfAnnotation.TType.Widget: return new WidgetAnnotation(annotation);
                case CPdfAnnotation.TType.Line: return new LineAnnotation(annotation);
                case CPdfAnnotation.TType.Ink: return new InkAnnotation(annotation);
                // The four shape types fall through to one wrapper, ShapeAnnotation.
                case CPdfAnnotation.TType.Square:
                case CPdfAnnotation.TType.Circle:
                case CPdfAnnotation.TType.Polygon:
                case CPdfAnnotation.TType.PolyLine: return new ShapeAnnotation(annotation);
                case CPdfAnnotation.TType.FreeText: return new FreeTextAnnotation(annotation);
                // Highlight, Underline, StrikeOut and Squiggly all become TextMarkupAnnotation.
                case CPdfAnnotation.TType.Highlight:
                case CPdfAnnotation.TType.Underline:
                case CPdfAnnotation.TType.StrikeOut:
                case CPdfAnnotation.TType.Squiggly: return new TextMarkupAnnotation(annotation);
                case CPdfAnnotation.TType.FileAttachment: return new FileAttachmentAnnotation(annotation);
                // Text, Stamp, Caret, Sound and Redact get the general MarkupAnnotation wrapper,
                // with no subclass of their own.
                case CPdfAnnotation.TType.Text:
                case CPdfAnnotation.TType.Stamp:
                case CPdfAnnotation.TType.Caret:
                case CPdfAnnotation.TType.Sound:
                case CPdfAnnotation.TType.Redact: return new MarkupAnnotation(annotation);
                // Any type not listed above gets the base Annotation wrapper.
                default: return new Annotation(annotation);
            }
        }

        private void DisposeMemoryManaged_m_pAnnotation()
        {
            // The pointer is cleared first, so a second Dispose releases nothing.
            CPdfAnnotation* obj = m_pAnnotation;
            m_pAnnotation = null;
            Module1.Release(obj);
        }
    }
}
