/*
 * Tests the annotation wrappers of a native Document against PDFs built with PDFsharp.
 * MakeAnnotated writes a two-page file whose first page holds fifteen annotations: one per kind,
 * plus an Ink whose only path is empty. Each test opens that file, works through Page and
 * Annotation, then saves and reads the result back with PDFsharp. Item and Dict turn loose C#
 * values into PDF objects, Indirect registers objects so /Annots holds references, and
 * SavedAnnotations dereferences those references after a save. The tests address annotations by
 * their position in the fixture, so changing the kinds list shifts the indexes used below.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.IO;
using Xunit;

namespace PDF.Tests
{
    public unsafe class AnnotationTests : PdfTest
    {
        /// <summary>
        /// Maps a value to a PDF object by its runtime type, in arm order: a PdfItem passes
        /// through, a string starting with "/" becomes a name, any other string a PDF string, and
        /// int and double become integer and real. Anything else is cast to IEnumerable and
        /// converted element by element, so new double[] { 0, 0, 50, 30 } gives an array of four
        /// reals and a double[][] gives nested arrays. The string arms must stay before the last
        /// one, since a string is itself enumerable.
        /// </summary>
        private static PdfItem Item(PdfDocument pdf, object value) => value switch
        {
            PdfItem item => item,
            string s when s.StartsWith("/") => new PdfName(s),
            string s => new PdfString(s),
            int n => new PdfInteger(n),
            double x => new PdfReal(x),
            _ => new PdfArray(pdf, ((System.Collections.IEnumerable)value).Cast<object>().Select(v => Item(pdf, v)).ToArray())
        };

        /// <summary>
        /// Builds a direct dictionary from alternating key/value arguments, such as Dict(pdf, "/S",
        /// "/GoTo"). Keys are strings with their leading slash, an odd count fails on the missing
        /// value, and a repeated key keeps the later value.
        /// </summary>
        private static PdfDictionary Dict(PdfDocument pdf, params object[] entries)
        {
            var d = new PdfDictionary(pdf);
            for (int i = 0; i < entries.Length; i += 2)
                d.Elements[(string)entries[i]] = Item(pdf, entries[i + 1]);
            return d;
        }

        /// <summary>
        /// Reads each array element as a double, for comparing saved /Rect, /C and /IC arrays with
        /// expected numbers.
        /// </summary>
        private static double[] Reals(PdfArray array) => Enumerable.Range(0, array.Elements.Count).Select(array.Elements.GetReal).ToArray();

        /// <summary>
        /// A PDF of two pages whose first page has one annotation of each kind.
        /// </summary>
        private string MakeAnnotated() => MakePdf(pdf =>
        {
            AddPages(pdf, 2);
            // Attaches content as an ASCII stream when given, registers the dictionary as an
            // indirect object and returns its reference, so /Annots, /EF and /AP entries point to
            // objects instead of embedding them.
            PdfItem Indirect(PdfDictionary d, string content = null)
            {
                if (content != null)
                    d.CreateStream(Encoding.ASCII.GetBytes(content));
                pdf.Internals.AddObject(d);
                return d.Reference;
            }
            // The embedded file holds the five bytes "hello", matching /Size 5; the file
            // specification test reads this size back along with the creation date, and the
            // /Subtype as its MIME type.
            var file = Indirect(Dict(pdf, "/Subtype", "/text/plain", "/Params", Dict(pdf, "/Size", 5, "/CreationDate", "D:20240101120000Z")), "hello");
            var none = new object[0];
            // The order here sets the indexes the tests use: 0 Link, 1 Popup, 2 Widget, 3 Line, 4
            // Ink, 5 Square, 6 PolyLine, 7 FreeText, 8 Highlight, 9 Underline, 10 FileAttachment,
            // 11 Text, 12 Stamp, 13 Screen and 14 the empty Ink. The Widget's normal appearance is
            // a dictionary picked by /AS /On, while the Stamp's is a stream itself.
            var kinds = new (string, object[])[]
            {
                ("Link", new object[] { "/A", Dict(pdf, "/S", "/GoTo", "/D", new PdfArray(pdf, pdf.Pages[1].Reference, new PdfName("/Fit"))) }),
                ("Popup", none),
                ("Widget", new object[] { "/AS", "/On", "/AP", Dict(pdf, "/N", Dict(pdf, "/On", Indirect(Dict(pdf, "/BBox", new double[] { 0, 0, 50, 30 }), "0 g 0 0 50 30 re f"))) }),
                ("Line", none),
                ("Ink", new object[] { "/InkList", new[] { new double[] { 1, 1, 5, 5 } } }),
                ("Square", none), ("PolyLine", none),
                ("FreeText", new object[] { "/Contents", "Hello", "/DA", "/Helv 12 Tf 0 g" }),
                ("Highlight", new object[] { "/QuadPoints", new double[] { 10, 40, 60, 40, 10, 10, 60, 10 } }), ("Underline", none),
                ("FileAttachment", new object[] { "/FS", Dict(pdf, "/F", "a.txt", "/FS", "/URL", "/EF", Dict(pdf, "/F", file)) }),
                ("Text", new object[] { "/NM", "note-1", "/IT", "/QuickSign" }),
                ("Stamp", new object[] { "/AP", Dict(pdf, "/N", Indirect(Dict(pdf, "/BBox", new double[] { 0, 0, 100, 60 }), "0 0 1 rg 0 0 100 60 re f")) }),
                ("Screen", none), ("Ink", new object[] { "/InkList", new[] { new double[0] } })
            };
            // Each annotation gets /Type, its /Subtype and the same /Rect [10 10 60 40] (a 50 by
            // 30 box at (10, 10)), followed by its kind's entries. Each is made indirect because
            // SavedAnnotations casts /Annots entries to references.
            pdf.Pages[0].Elements["/Annots"] = new PdfArray(pdf, kinds.Select(k => Indirect(Dict(pdf,
                new object[] { "/Type", "/Annot", "/Subtype", "/" + k.Item1, "/Rect", new double[] { 10, 10, 60, 40 } }.Concat(k.Item2).ToArray()))).ToArray());
        });

        /// <summary>
        /// Gives the PdfDictionary behind an annotation, used to inspect its entries and object
        /// reference before any save.
        /// </summary>
        private static PdfDictionary Native(Annotation annotation) => Module1.StateOf<PdfDictionary>(annotation.PdfAnnotation());

        /// <summary>
        /// Saves the native document and reads it back with PDFsharp; gives the first page's annotations.
        /// </summary>
        private List<PdfDictionary> SavedAnnotations(Document document, out PdfPage page)
        {
            // Each call overwrites the same saved.pdf in Folder, so a test can save several times
            // and read its latest state.
            string path = Path.Combine(Folder, "saved.pdf");
            document.SaveOptimizedAsync(path, System.Threading.CancellationToken.None, null).GetAwaiter().GetResult();
            // Only the first page is read, since the fixture puts every annotation there.
            page = PdfReader.Open(path, PdfDocumentOpenMode.Import).Pages[0];
            return page.Elements.GetArray("/Annots").Elements.Select(i => ((PdfReference)i).Value).Cast<PdfDictionary>().ToList();
        }

        [Fact]
        public void AnnotationsAreWrappedBySubclassOfTheirType()
        {
            using Document document = Open(MakeAnnotated());
            using var page = new Page(document, 0);
            var annotations = page.Annotations;
            // Each wrapper type name loses "Annotation". Square and PolyLine share Shape,
            // Highlight and Underline share TextMarkup, and Text and Stamp share Markup. Screen
            // gets the base Annotation class, whose name becomes empty, hence the double space
            // before the last Ink.
            Assert.Equal("Link Popup Widget Line Ink Shape Shape FreeText TextMarkup TextMarkup FileAttachment Markup Markup  Ink",
                string.Join(" ", annotations.Select(a => a.GetType().Name.Replace("Annotation", ""))));
            // A wrapper read again from Annotations equals the earlier one for the same annotation
            // and differs from a neighbour's.
            Annotation again = page.Annotations[3];
            Assert.True(again == annotations[3]);
            Assert.False(annotations[3] == annotations[4]);
            // Disposing a wrapper twice does not throw, and the other wrapper of the same
            // annotation stays usable and equal afterwards.
            again.Dispose();
            again.Dispose();
            Assert.True(annotations[3].Equals(page.Annotations[3]));
        }

        [Fact]
        public void CommonMembersWriteTheAnnotationDictionary()
        {
            using Document document = Open(MakeAnnotated());
            using var page = new Page(document, 0);
            var a = page.Annotations;
            // The seven calls below bring the count to 7: five on the Text note a[11] and two on
            // the Stamp a[12], including ClearColor.
            int changes = 0;
            page.AnnotationChanged += (s, e) => changes++;
            a[11].Flags = AnnotationFlags.Print | AnnotationFlags.NoZoom;
            a[11].IsLocked = true;
            a[11].SetColor(255, 0, 0);
            a[11].BorderStyle = AnnotationBorderStyle.Dashed;
            a[11].StrokeOpacity = 51;
            a[12].SetColor(0, 0, 255);
            a[12].ClearColor();
            // IsLocked adds the Locked flag to those set just before instead of replacing them.
            Assert.Equal(AnnotationFlags.Print | AnnotationFlags.NoZoom | AnnotationFlags.Locked, a[11].Flags);
            Assert.Equal((AnnotationBorderStyle.Dashed, AnnotationBorderStyle.Solid, 7), (a[11].BorderStyle, a[12].BorderStyle, changes));
            // The fixture gives a[11] /NM and /IT /QuickSign and gives a[12] an /AP stream, which
            // these queries report.
            Assert.True(a[11].IsLocked && a[11].HasReservedId && a[11].IsMaskedAsQuickSign && a[12].HasValidAppearanceStream);
            Assert.False(a[12].HasReservedId || a[12].IsMaskedAsQuickSign || a[11].HasValidAppearanceStream);
            // A value outside the border style enumeration is refused with an Error.
            Assert.Throws<Error>(() => a[11].BorderStyle = (AnnotationBorderStyle)7);
            Assert.True(a[11].IsVisible);
            // Hidden hides the annotation even with Print set, and NoView hides it on its own.
            a[12].Flags = AnnotationFlags.Hidden | AnnotationFlags.Print;
            a[13].Flags = AnnotationFlags.NoView;
            Assert.False(a[12].IsVisible || a[13].IsVisible);
            // Focusing a[4] takes the focus from a[3], and the document's ClearFocus removes it.
            a[3].Focus();
            a[4].Focus();
            Assert.True(a[4].IsFocused && !a[3].IsFocused);
            document.ClearFocus();
            Assert.False(a[4].IsFocused);

            var saved = SavedAnnotations(document, out _);
            // Print, NoZoom and Locked are PDF annotation flag bits 3, 4 and 8, so 4 | 8 | 128 =
            // 140.
            Assert.Equal(4 | 8 | 128, saved[11].Elements.GetInteger("/F"));
            // Colour components are written divided by 255, so (255, 0, 0) becomes [1 0 0].
            Assert.Equal(new[] { 1.0, 0, 0 }, Reals(saved[11].Elements.GetArray("/C")));
            // Dashed is written as /BS << /S /D >>.
            Assert.Equal("/D", saved[11].Elements.GetDictionary("/BS").Elements.GetName("/S"));
            // Opacity uses the same scale: 51 / 255 = 0.2 in /CA.
            Assert.Equal(0.2, saved[11].Elements.GetReal("/CA"), 3);
            // ClearColor removes /C from the dictionary.
            Assert.False(saved[12].Elements.ContainsKey("/C"));
        }

        [Fact]
        public void PageOperationsChangeAnnotsAndRaiseEvents()
        {
            using Document document = Open(MakeAnnotated());
            using var page = new Page(document, 0);
            var a = page.Annotations;
            var events = new List<string>();
            // Each handler records its event and whether it concerns a[5], producing the sequence
            // checked below.
            page.AnnotationRemoved += (s, e) => events.Add("removed " + (e.Annotation == a[5]));
            page.AnnotationInserted += (s, e) => events.Add("inserted " + (e.Annotation == a[5]));
            page.AnnotationChanged += (s, e) => events.Add("changed " + (e.Annotation == a[5]));
            page.ContentChanged += (s, e) => events.Add("content " + e.IsForegroundElementChanged);
            // With false as the second argument, the wrapper list drops the annotation while the
            // page's /Annots array keeps its 15 entries, as the next two asserts show.
            page.RemoveAnnotation(a[5], false);
            Assert.Equal(14, page.Annotations.Count);
            Assert.Equal(15, Native(a[0]).Owner.Pages[0].Elements.GetArray("/Annots").Elements.Count);
            // An annotation no longer on the page cannot be removed again; the Error has code
            // -999.
            Assert.Equal(-999, Assert.Throws<Error>(() => page.RemoveAnnotation(a[5])).Code);
            // Reload puts the Square back and raises AnnotationInserted; the saved order shows it
            // at its old index 5.
            a[5].Reload(page);
            Assert.Equal(15, page.Annotations.Count);
            page.RemoveAnnotation(a[6], false);
            page.Serialize();
            page.RemoveAnnotation(a[7]);
            // A Rect from two corner points and one from four numbers both raise
            // AnnotationChanged, then ContentChanged.
            page.SetAnnotationRect(a[5], new Rect(new Point(100, 200), new Point(150, 260)));
            page.SetAnnotationRect(a[8], 1, 2, 3, 4);
            // Each operation is followed by ContentChanged with IsForegroundElementChanged set.
            Assert.Equal(new[] { "removed True", "content True", "inserted True", "content True", "removed False", "content True",
                "removed False", "content True", "changed True", "content True", "changed False", "content True" }, events);
            var saved = SavedAnnotations(document, out _);
            // 15 minus PolyLine a[6] and FreeText a[7] leaves 13, so saved[6] is the Highlight
            // a[8] with its new rectangle.
            Assert.Equal(13, saved.Count);
            Assert.Equal(new[] { 100.0, 200, 150, 260 }, Reals(saved[5].Elements.GetArray("/Rect")));
            Assert.Equal(new[] { 1.0, 2, 3, 4 }, Reals(saved[6].Elements.GetArray("/Rect")));
        }

        [Fact]
        public void DisabledModificationsReportRefusalsAndReadOnlyPermissions()
        {
            using Document document = Open(MakeAnnotated());
            using var page = new Page(document, 0);
            var a = page.Annotations;
            var raised = new List<string>();
            // Both events feed one list, so their relative order is checked too.
            document.ErrorOccurred += (s, e) => raised.Add(((int)e.ErrorCode).ToString());
            document.PropertyChanged += (s, e) => raised.Add(e.PropertyName);
            // Disabling makes the effective permissions read-only and raises PropertyChanged for
            // EffectivePermissions.
            document.DisableModifications();
            Assert.Equal(Permissions.ReadOnly, document.EffectivePermissions);
            // Under disabled modifications SetColor neither throws nor raises ErrorOccurred, since
            // the list gets no entry for it.
            a[0].SetColor(1, 2, 3);
            // Reload is refused with -993, reported through ErrorOccurred as well, and the
            // document stays unmodified.
            Assert.Equal(-993, Assert.Throws<Error>(() => a[5].Reload(page)).Code);
            Assert.False(document.IsModified);
            document.EnableModifications();
            Assert.Equal(new[] { "EffectivePermissions", "-993", "EffectivePermissions" }, raised);
            // Enabling restores the document's own permissions, after which Reload succeeds and
            // marks the document modified.
            Assert.Equal(document.Permissions, document.EffectivePermissions);
            a[5].Reload(page);
            Assert.True(document.IsModified);
        }

        [Fact]
        public void SubclassMembersWriteTheirEntries()
        {
            using Document document = Open(MakeAnnotated());
            using var page = new Page(document, 0);
            var a = page.Annotations;
            var line = (LineAnnotation)a[3];
            line.LineEnding1 = LineEnding.OpenArrow;
            line.LineEnding2 = LineEnding.Circle;
            // LineEnding values beyond the enumeration are refused.
            Assert.Throws<Error>(() => line.LineEnding2 = (LineEnding)10);
            var ink = (InkAnnotation)a[4];
            // a[4] has one path of two points; a[14] has only an empty path.
            Assert.True(!ink.IsEmpty && ((InkAnnotation)a[14]).IsEmpty);
            // The two EndPath calls add one path in all: the saved /InkList has 2 entries, the
            // fixture's path plus one.
            ink.EndPath();
            ink.EndPath();
            ((ShapeAnnotation)a[5]).SetInteriorColor(0, 255, 0);
            ((ShapeAnnotation)a[6]).SetInteriorColor(0, 255, 0);
            ((ShapeAnnotation)a[6]).ClearInteriorColor();
            var freeText = (FreeTextAnnotation)a[7];
            // ContentLength counts the five characters of "Hello"; an absent border colour reads
            // as 0.
            Assert.Equal((5, 0U), (freeText.ContentLength, (uint)freeText.BorderColor));
            // Rgb packs red, green and blue into one value, here 0x123456.
            freeText.BorderColor = new Rgb(0x12, 0x34, 0x56);
            Assert.Equal(0x123456U, (uint)freeText.BorderColor);
            // The style's size replaces the font size in /DA, the border colour is appended as an
            // RG operator, and centring becomes /Q 1.
            using (var style = new RichTextStyle { FontSize = 14, TextAlign = TextAlign.Center })
                freeText.SetDefaultStyle(style);
            // The Highlight has /QuadPoints; the Underline has none.
            Assert.True(((TextMarkupAnnotation)a[8]).ContainsQuadrilaterals && !((TextMarkupAnnotation)a[9]).ContainsQuadrilaterals);
            var link = (LinkAnnotation)a[0];
            // Without /H the link reads as Invert; Push is saved as /H /P.
            Assert.Equal(LinkHighlightMode.Invert, link.HighlightMode);
            link.HighlightMode = LinkHighlightMode.Push;
            Assert.Equal(LinkHighlightMode.Push, link.HighlightMode);

            var saved = SavedAnnotations(document, out _);
            Assert.Equal(new[] { "/OpenArrow", "/Circle" }, saved[3].Elements.GetArray("/LE").Elements.Select(n => n.ToString()));
            Assert.Equal(2, saved[4].Elements.GetArray("/InkList").Elements.Count);
            // SetInteriorColor scales like /C, so (0, 255, 0) gives /IC [0 1 0], whose element 1
            // is checked; ClearInteriorColor removed /IC from a[6].
            Assert.Equal(1.0, saved[5].Elements.GetArray("/IC").Elements.GetReal(1));
            Assert.False(saved[6].Elements.ContainsKey("/IC"));
            Assert.Matches(@"^/Helv 14 Tf 0 g [\d.]+ [\d.]+ [\d.]+ RG$", saved[7].Elements.GetString("/DA"));
            Assert.Equal(1, saved[7].Elements.GetInteger("/Q"));
            Assert.Equal("/P", saved[0].Elements.GetName("/H"));
        }

        [Fact]
        public void ClickingALinkGoesToItsPage()
        {
            using Document document = Open(MakeAnnotated());
            using var page = new Page(document, 0);
            int target = -1;
            // The handler records the page index GoToPage reports; the link's /GoTo targets the
            // second page, which arrives as index 1.
            Environment.GoToPage += (s, e) => target = e.Page;
            ((LinkAnnotation)page.Annotations[0]).Click();
            Assert.Equal(1, target);
        }

        [Fact]
        public void FileSpecificationReadsItsEmbeddedFileAndIsSetOnAnAttachment()
        {
            using Document document = Open(MakeAnnotated());
            using var page = new Page(document, 0);
            var attachment = (FileAttachmentAnnotation)page.Annotations[10];
            // The /FS dictionary read through PDFsharp is passed to FileSpecification.Create by
            // way of Module1.NativeOf.
            var spec = Native(attachment).Elements.GetDictionary("/FS");
            using (FileSpecification fs = FileSpecification.Create(document.PdfDocument(), Module1.NativeOf<CPdfFileSpecification>(spec)))
            {
                // FileSystem and MimeType come back without the slash of their PDF names, and size
                // and creation date come from the embedded file's /Params. The absent modification
                // date reads as null.
                Assert.Equal(("a.txt", "URL", 5, "D:20240101120000Z", null, "text/plain"), (fs.Name, fs.FileSystem, fs.Size, fs.CreationTime, fs.ModificationTime, fs.MimeType));
                // Setting null removes /FS; assigning the spec again, before it is disposed,
                // writes /FS back, as the saved /F confirms.
                attachment.FileSpecification = null;
                Assert.False(Native(attachment).Elements.ContainsKey("/FS"));
                attachment.FileSpecification = fs;
            }
            Assert.Equal("a.txt", SavedAnnotations(document, out _)[10].Elements.GetDictionary("/FS").Elements.GetString("/F"));
            // Create refuses a null native specification with an Error.
            Assert.Throws<Error>(() => FileSpecification.Create(document.PdfDocument(), null));
        }

        /// <summary>
        /// Keeps every reported progress value so the test can check the last one.
        /// </summary>
        private class Recorder : List<float>, IProgress<float>
        {
            public void Report(float value) => Add(value);
        }

        [Fact]
        public void EmbeddingDrawsTheAppearanceIntoTheContentAndRemovesTheAnnotation()
        {
            using Document document = Open(MakeAnnotated());
            using var page = new Page(document, 0);
            PdfDictionary stamp = Native(page.Annotations[12]);
            // EmbedAnnotationsAsync selects annotations by ObjectId, built here from the stamp's
            // object and generation numbers.
            var id = new ObjectId((uint)stamp.Reference.ObjectNumber, (uint)stamp.Reference.GenerationNumber);
            var progress = new Recorder();
            int removed = 0;
            page.AnnotationRemoved += (s, e) => removed++;
            int blocks;
            // Comparing the layout's z-order count before and after embedding shows that drawn
            // content was added to the page.
            using (PageLayout layout = page.GetLayout())
                blocks = layout.ZOrderCount;
            document.EmbedAnnotationsAsync(new HashSet<ObjectId> { id }, CancellationToken.None, progress).GetAwaiter().GetResult();
            using (PageLayout layout = page.GetLayout())
                Assert.True(layout.ZOrderCount > blocks);
            // Progress ends at 1, the stamp's removal raises one AnnotationRemoved, and 14
            // annotations remain.
            Assert.Equal((1f, 1, 14), (progress.Last(), removed, page.Annotations.Count));
            var saved = SavedAnnotations(document, out PdfPage savedPage);
            Assert.DoesNotContain(saved, a => a.Elements.GetName("/Subtype") == "/Stamp");
            string content = string.Concat(savedPage.Contents.Elements.Select(c => Encoding.ASCII.GetString(((PdfDictionary)((PdfReference)c).Value).Stream.UnfilteredValue)));
            // The stamp's BBox of 100 by 60 is scaled into the 50 by 30 /Rect, i.e. 0.5 on each
            // axis. It is then moved to the rect's corner (10, 10) and drawn as /Annot0.
            Assert.Contains("0.5 0 0 0.5 10 10 cm /Annot0 Do", content);
            Assert.NotNull(savedPage.Resources.Elements.GetDictionary("/XObject").Elements.GetDictionary("/Annot0").Stream);
            // An appearance chosen by its state (/AS) is drawn too.
            PdfDictionary widget = Native(page.Annotations[2]);
            var widgetId = new ObjectId((uint)widget.Reference.ObjectNumber, (uint)widget.Reference.GenerationNumber);
            document.EmbedAnnotationsAsync(new HashSet<ObjectId> { widgetId }, CancellationToken.None, null).GetAwaiter().GetResult();
            // The widget's appearance, chosen through /AS, lands as the second XObject /Annot1;
            // the conditional only forces the save before its page is read.
            Assert.NotNull(SavedAnnotations(document, out savedPage) != null ? savedPage.Resources.Elements.GetDictionary("/XObject").Elements.GetDictionary("/Annot1")?.Stream : null);
            var missing = new HashSet<ObjectId> { new ObjectId(9999, 0) };
            // An id that matches no object makes the call fail with -999.
            Assert.Equal(-999, Assert.Throws<Error>(() => document.EmbedAnnotationsAsync(missing, CancellationToken.None, null).GetAwaiter().GetResult()).Code);
        }
    }
}
