/*
 * Tests that page layout edits, inserted images, foreground focus, clip removal and text length
 * are written into the saved PDF and read back correctly. The tests also render pages to XPS-style
 * markup and check font lookup. Each test builds a small PDF with PdfSharp, opens it through
 * `Document` and `Page`, and changes it through the page's layout or an `Update`. It then saves
 * with `SaveOptimizedAsync`, reopens the file in import mode and checks the content stream or
 * resources. The encoding tests pass the page to an `XpfPageEncoder` through stub resources that
 * record every bitmap handed to them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.IO;
using Xunit;

namespace PDF.Tests
{
    public class LayoutTests : PdfTest
    {
        /// <summary>
        /// Adds a new content stream to the page holding the given operators as ASCII, so each test
        /// states its page content as one operator string.
        /// </summary>
        private static void Content(PdfPage page, string content) => page.Contents.AppendContent().CreateStream(Encoding.ASCII.GetBytes(content));

        /// <summary>
        /// Registers the dictionary as an indirect object and points a fresh one-entry map under
        /// `key` in page 0's resources at it. Any map already under that key is replaced, so each
        /// key holds only the last name added.
        /// </summary>
        private static PdfDictionary Indirect(PdfDocument pdf, PdfDictionary dictionary, string key, string name)
        {
            pdf.Internals.AddObject(dictionary);
            PdfDictionary map = new PdfDictionary(pdf);
            map.Elements[name] = dictionary.Reference;
            pdf.Pages[0].Resources.Elements[key] = map;
            return dictionary;
        }

        /// <summary>
        /// Saves synchronously to the same file name in the test folder, so each save overwrites
        /// the previous one. Returns the path so it can be reopened in import mode.
        /// </summary>
        private string Save(Page page)
        {
            string path = Path.Combine(Folder, "saved.pdf");
            page.Document.SaveOptimizedAsync(path, System.Threading.CancellationToken.None, null).GetAwaiter().GetResult();
            return path;
        }

        /// <summary>
        /// Returns the first page's content as one ASCII line, with newlines turned into spaces so
        /// a whole stream can be compared with a single string. `page` gives callers the reopened
        /// page for checking its resources.
        /// </summary>
        private static string ContentOf(string path, out PdfPage page)
        {
            page = PdfReader.Open(path, PdfDocumentOpenMode.Import).Pages[0];
            return Encoding.ASCII.GetString(ContentReader.ReadContent(page).ToContent()).Replace('\n', ' ');
        }

        /// <summary>
        /// Turns the page-0 resource reference `key`/`name` of a saved file into the `ObjectId` the
        /// SDK uses for the same object.
        /// </summary>
        private static ObjectId IdOf(string path, string key, string name)
        {
            var reference = (PdfReference)PdfReader.Open(path, PdfDocumentOpenMode.Import).Pages[0].Resources.Elements.GetDictionary(key).Elements[name];
            return new ObjectId((uint)reference.ObjectNumber, (uint)reference.GenerationNumber);
        }

        /// <summary>
        /// The content has three z-order children: the q…Q group, the text object and the stroked
        /// path. Moving index 0 to index 2 gives the order text, path, group, which is the saved
        /// string expected at the end.
        /// </summary>
        [Fact]
        public void ZOrderMoveIsSavedAndReadBack()
        {
            string path = MakePdf(pdf => Content(pdf.AddPage(), "q 1 0 0 rg 0 0 10 10 re f Q BT (A) Tj ET 0 0 5 5 re S"));
            using Document document = Open(path);
            using var page = new Page(document, 0);
            var changes = new List<PageContentChangedEventArgs>();
            page.ContentChanged += (sender, e) => changes.Add(e);
            // The layout is disposed before saving, so the assertions on the event and the content
            // run after `SaveChanges` has taken effect.
            using (PageLayout layout = page.GetLayout())
            {
                Assert.Equal(3, layout.ZOrderCount);
                // Index 3 is one past the last child, and the move is expected to fail with code
                // -996.
                Assert.Equal(-996, Assert.Throws<Error>(() => layout.MoveChildInZOrder(3, 0)).Code);
                layout.MoveChildInZOrder(0, 2);
                // While the first layout is still open, `GetLayout` is expected to return that
                // same instance rather than a new one.
                using (PageLayout cached = page.GetLayout())
                    Assert.True(cached == layout);
                layout.SaveChanges();
            }
            // Exactly one content change is expected for the move plus the save, and it marks the
            // layout as invalidated.
            Assert.True(changes.Single().IsLayoutInvalidated);
            Assert.Equal("BT (A)Tj ET 0 0 5 5 re S q 1 0 0 rg 0 0 10 10 re f Q ", ContentOf(Save(page), out _));
        }

        /// <summary>
        /// Builds a page whose resources hold a 2×1, 8-bit RGB image with six zero bytes of pixels
        /// under `/Logo`. The page content is only a clip path, so before any insertion the layout
        /// has one child.
        /// </summary>
        private string MakeImagePdf() => MakePdf(pdf =>
        {
            pdf.AddPage();
            var image = new PdfDictionary(pdf);
            foreach (var (key, value) in new[] { ("/Width", 2), ("/Height", 1), ("/BitsPerComponent", 8) })
                image.Elements.SetInteger(key, value);
            image.Elements.SetName("/Subtype", "/Image");
            image.Elements.SetName("/ColorSpace", "/DeviceRGB");
            image.CreateStream(new byte[6]);
            Indirect(pdf, image, "/XObject", "/Logo");
            Content(pdf.Pages[0], "0 0 100 100 re W n");
        });

        [Fact]
        public void InsertedImageIsDrawnByADoInThePageContent()
        {
            // The image id is read from the saved file so it matches the object numbering the SDK
            // sees.
            string path = MakeImagePdf();
            ObjectId id = IdOf(path, "/XObject", "/Logo");
            using Document document = Open(path);
            using var page = new Page(document, 0);
            using (PageLayout layout = page.GetLayout())
            {
                using ImageLayout image = layout.InsertImage(new Point(10, 20), id, 2);
                // Two children: the existing clip path plus the inserted image.
                Assert.Equal(2, layout.ZOrderCount);
                // An id 100 objects past the image is expected to name no object, and the insert
                // fails with -996.
                Assert.Equal(-996, Assert.Throws<Error>(() => layout.InsertImage(new Point(0, 0), new ObjectId(id.Object + 100, 0))).Code);
                layout.SaveChanges();
            }
            // The matrix `4 0 0 2 10 20` is the 2×1 image's size times 2, placed at (10, 20). The
            // image is drawn inside q…Q after the existing clip and named `/Im1` in the resources.
            Assert.Equal("0 0 100 100 re W n q 4 0 0 2 10 20 cm /Im1 Do Q ", ContentOf(Save(page), out PdfPage saved));
            var xobjects = saved.Resources.Elements.GetDictionary("/XObject");
            // `/Im1` and `/Logo` are expected to resolve to the same image dictionary, so
            // inserting reuses the existing object rather than copying it.
            Assert.Same(xobjects.Elements.GetDictionary("/Logo"), xobjects.Elements.GetDictionary("/Im1"));
        }

        /// <summary>
        /// Covers the foreground element's lifecycle, clip removal and its error codes, and how a
        /// released layout differs from a fresh one.
        /// </summary>
        [Fact]
        public void FocusedElementIsTheForegroundAndClipsAreRemoved()
        {
            string path = MakeImagePdf();
            using Document document = Open(path);
            using var page = new Page(document, 0);
            bool foregroundChanged = false;
            // Keeps only the flag from the latest event, so the later assertion sees the state
            // left by `Focus`.
            page.ContentChanged += (sender, e) => foregroundChanged = e.IsForegroundElementChanged;
            PageLayout layout = page.GetLayout(true);
            ImageLayout image = layout.InsertImage(new Point(0, 0), IdOf(path, "/XObject", "/Logo"));
            // With no foreground element set yet, updating foreground contents is expected to fail
            // with -998.
            Assert.Equal(-998, Assert.Throws<Error>(() => layout.UpdateForegroundContents()).Code);
            Assert.False(page.DrawForegroundContents);
            image.Focus();
            Assert.True(foregroundChanged && page.DrawForegroundContents);
            layout.UpdateForegroundContents();
            // Clearing the foreground element with null turns foreground drawing off again.
            layout.SetForegroundElement(null);
            Assert.False(page.DrawForegroundContents);

            // Null is rejected with -996. The inserted image has no clip of its own, so removing
            // its clip gives -998. The layout itself owns the page's `W n` clip.
            Assert.Equal(-996, Assert.Throws<Error>(() => layout.RemoveClip(null)).Code);
            Assert.Equal(-998, Assert.Throws<Error>(() => layout.RemoveClip(image)).Code);
            layout.RemoveClip(layout);
            image.Dispose();
            // Once the image is disposed, using it is expected to fail with -999.
            Assert.Equal(-999, Assert.Throws<Error>(() => layout.RemoveClip(image)).Code);
            layout.SaveChanges();
            // The saved content must no longer hold the `W` clip operator.
            Assert.DoesNotContain(" W ", ContentOf(Save(page), out _));

            // After the release, `GetLayout` builds a new instance. It still counts two children:
            // the former clip path and the image.
            page.ReleaseLayout();
            using PageLayout fresh = page.GetLayout();
            Assert.False(fresh == layout);
            Assert.Equal(2, fresh.ZOrderCount);
            layout.Dispose();
        }

        /// <summary>
        /// 12 = 5 ("Hello") + 5 ("Wor" and "ld" from the TJ array; the -20 is spacing and adds
        /// nothing) + 2 for `&lt;00410042&gt;`. Under the Type0 font `/F2`, that string is read as
        /// two 2-byte codes.
        /// </summary>
        [Fact]
        public void TextLengthCountsTheShownCharacters()
        {
            string path = MakePdf(pdf =>
            {
                Content(pdf.AddPage(), "BT /F1 12 Tf (Hello) Tj [(Wor) -20 (ld)] TJ /F2 12 Tf <00410042> Tj ET");
                var type0 = new PdfDictionary(pdf);
                type0.Elements.SetName("/Subtype", "/Type0");
                Indirect(pdf, type0, "/Font", "/F2");
            });
            using Document document = Open(path);
            using var page = new Page(document, 0);
            // Text is loaded only on the first `GetText` call.
            Assert.False(page.TextLoaded);
            using (PageRichText text = page.GetText())
                Assert.Equal(12, text.ContentLength);
            Assert.True(page.TextLoaded);
            // A content change by any path is seen by the next read.
            var contents = ((PdfReference)PdfReader.Open(path, PdfDocumentOpenMode.Import).Pages[0].Contents.Elements[0]).ObjectID;
            // Replaces the page's content stream object directly through `Update`. The second read
            // must then see "Hi" (length 2) rather than a cached 12.
            new Update(document).Set(new ObjectId((uint)contents.ObjectNumber, (uint)contents.GenerationNumber), new Dictionary(), Encoding.ASCII.GetBytes("BT /F1 12 Tf (Hi) Tj ET"));
            using (PageRichText text = page.GetText())
                Assert.Equal(2, text.ContentLength);
        }

        /// <summary>
        /// Stub image sink that records each bitmap's width, height and first pixel byte. It also
        /// copies the bitmap's first row as width × 3 bytes, enough to tell the colours at the left
        /// and right edges apart.
        /// </summary>
        private class Resources : IXpsResources
        {
            public readonly List<(int Width, int Height, byte Pixel)> Images = new List<(int, int, byte)>();
            public byte[] Row;

            public Uri AddImage(ObjectId imageId, Bitmap bitmap, int horizontalDpi, int verticalDpi, XpsPixelFormat pixelFormat)
            {
                unsafe { Images.Add((bitmap.Width, bitmap.Height, *(byte*)bitmap.Pixels)); Row = new ReadOnlySpan<byte>((void*)bitmap.Pixels, bitmap.Width * 3).ToArray(); }
                // URIs are numbered by the count of images added so far, so each image gets a
                // distinct name.
                return new Uri("/Resources/" + Images.Count + ".png", UriKind.Relative);
            }
        }

        /// <summary>
        /// Captures the media size passed to `OnPostEncode`, so tests can check the page size the
        /// encoder chose.
        /// </summary>
        private class Encoder : XpfPageEncoder
        {
            public (double Width, double Height) Media;

            protected override void OnPostEncode(double mediaWidth, double mediaHeight, XmlWriter xmlWriter) => Media = (mediaWidth, mediaHeight);
        }

        /// <summary>
        /// The `XmlWriter` is disposed before `LoadXml` so its buffered output is flushed into the
        /// `StringWriter`.
        /// </summary>
        private static XmlDocument Encode(XpfPageEncoder encoder, Page page, ISet<ObjectId> hidden = null, bool useGlyphs = false, CancellationToken token = default)
        {
            var output = new StringWriter();
            using (XmlWriter writer = XmlWriter.Create(output))
                encoder.Encode(page, hidden, writer, token, useGlyphs);
            var markup = new XmlDocument();
            markup.LoadXml(output.ToString());
            return markup;
        }

        /// <summary>
        /// A 200×100 pt page at 144 dpi renders to 400×200 px (200 / 72 × 144). In 1/96-inch units
        /// the page is 266.67×133.33 (200 × 96 / 72). The first pixel byte is 0xFF for the blank
        /// page.
        /// </summary>
        [Fact]
        public void EncodingRendersThePageAtTheSetResolution()
        {
            string path = MakePdf(pdf => { PdfPage page = pdf.AddPage(); page.Width = PdfSharp.Drawing.XUnit.FromPoint(200); page.Height = PdfSharp.Drawing.XUnit.FromPoint(100); });
            using Document document = Open(path);
            using var page = new Page(document, 0);
            var resources = new Resources();
            var encoder = new Encoder { Resources = resources, HorizontalDpi = 144, VerticalDpi = 144 };
            XmlDocument markup = Encode(encoder, page);
            Assert.Equal((400, 200, (byte)0xFF), resources.Images.Single());
            Assert.Equal(" M 0.00,0.00 L 266.67,0.00 L 266.67,133.33 L 0.00,133.33 Z", markup.DocumentElement["Path"].GetAttribute("Data"));
            Assert.Equal((266.67, 133.33), (Math.Round(encoder.Media.Width, 2), Math.Round(encoder.Media.Height, 2)));

            // With FitToPage on 400×400 media, the 266.67×133.33 page scales by 1.5 to 400×200. It
            // is centred vertically with (400 − 200) / 2 = 100 above it, hence the path from y =
            // 100 to 300. The bitmap grows by the same factor to 600×300 px.
            encoder.ScalingMode = XpsPageScalingMode.FitToPage;
            encoder.MediaWidth = encoder.MediaHeight = 400;
            markup = Encode(encoder, page);
            Assert.Equal((600, 300, (byte)0xFF), resources.Images[1]);
            Assert.Equal(" M 0.00,100.00 L 400.00,100.00 L 400.00,300.00 L 0.00,300.00 Z", markup.DocumentElement["Path"].GetAttribute("Data"));
            Assert.Equal((400.0, 400.0), encoder.Media);

            // An already-cancelled token throws before a bitmap is added, so the image count stays
            // at 2.
            Assert.Throws<OperationCanceledException>(() => Encode(encoder, page, token: new CancellationToken(true)));
            Assert.Equal(2, resources.Images.Count);
        }

        /// <summary>
        /// The left square is filled outside any group, and the right square inside the `/oc1`
        /// marked content. Hiding `/oc1` leaves the right edge of the first row white (0xFF) while
        /// the left stays black (0).
        /// </summary>
        [Fact]
        public void EncodingRendersThePageWithoutItsHiddenGroups()
        {
            string path = MakePdf(pdf =>
            {
                PdfPage page = pdf.AddPage();
                page.Width = PdfSharp.Drawing.XUnit.FromPoint(200);
                page.Height = PdfSharp.Drawing.XUnit.FromPoint(100);
                Content(page, "0 0 100 100 re f /OC /oc1 BDC 100 0 100 100 re f EMC");
                Indirect(pdf, new PdfDictionary(pdf), "/Properties", "/oc1");
            });
            using Document document = Open(path);
            using var page = new Page(document, 0);
            var resources = new Resources();
            var encoder = new XpfPageEncoder { Resources = resources };
            Encode(encoder, page, new HashSet<ObjectId> { IdOf(path, "/Properties", "/oc1") });
            Assert.Equal((0, 0xFF), (resources.Row[0], resources.Row[^1]));
            // Without a hidden set, both squares are drawn and the whole first row is black.
            Encode(encoder, page);
            Assert.Equal((0, 0), (resources.Row[0], resources.Row[^1]));
        }

        [Fact]
        public void SaveCompressesUnfilteredStreamsAndKeepsThePageText()
        {
            // Compression is turned off so the source content stream is unfiltered. After the
            // optimized save it must carry `/FlateDecode` and still decode to the same text.
            string path = MakePdf(pdf => { pdf.Options.CompressContentStreams = false; Content(pdf.AddPage(), "BT /F1 12 Tf (Hello) Tj ET"); });
            using Document document = Open(path);
            using var page = new Page(document, 0);
            string saved = Save(page);
            Assert.Equal("/FlateDecode", PdfReader.Open(saved, PdfDocumentOpenMode.Import).Pages[0].Elements.GetDictionary("/Contents").Elements.GetName("/Filter"));
            Assert.Contains("(Hello)Tj", ContentOf(saved, out _));
            using Document reopened = Open(saved);
            using var again = new Page(reopened, 0);
            using PageRichText text = again.GetText();
            Assert.Equal(5, text.ContentLength);
        }

        [Fact]
        public void GetFontFindsInstalledFontsAndLoosensTheMatchByLevel()
        {
            // At fallback level 0 an exact installed match is expected: DejaVuSans resolves to a
            // local `.ttf` file URI. The out values are 700, italic, and a stretch of 100.
            Uri dejaVu = Environment.GetFont(new FontDescriptor("DejaVuSans", 700, FontDescriptorFlags.Italic, null, null), null, 0, null, out int width, out bool italic, out double stretch);
            Assert.Equal("file", dejaVu.Scheme);
            Assert.EndsWith("/DejaVuSans.ttf", dejaVu.AbsolutePath);
            Assert.Equal((700, true, 100.0), (width, italic, stretch));

            var unknown = new FontDescriptor("NoSuchFont-Bold", null, FontDescriptorFlags.Serif, null, null);
            // An unknown family has no match at level 0 and returns null. At level 1 a substitute
            // is chosen whose file name contains "Serif-Bold.", following the Serif flag and the
            // "-Bold" suffix of the name.
            Assert.Null(Environment.GetFont(unknown, null, 0, null, out _, out _, out _));
            Uri substitute = Environment.GetFont(unknown, null, 1, null, out _, out _, out _);
            Assert.True(File.Exists(substitute.LocalPath));
            Assert.Contains("Serif-Bold.", substitute.LocalPath);
        }

        /// <summary>
        /// Records each descriptor passed to `GetFont` and then defers to the base lookup, so a
        /// test can count and inspect font requests.
        /// </summary>
        private class FontEnvironment : TestEnvironment
        {
            public readonly List<FontDescriptor> Asked = new List<FontDescriptor>();

            public override Uri GetFont(FontDescriptor descriptor, string cidFontCollection, int fallbackLevel, RichTextStyle style, out int width, out bool italic, out double stretch)
            {
                Asked.Add(descriptor);
                return base.GetFont(descriptor, cidFontCollection, fallbackLevel, style, out width, out italic, out stretch);
            }
        }

        /// <summary>
        /// The media box starts at (100, 100) and is 100 pt tall. The text at (110, 120) lands at x
        /// = 10 and y = 200 − 120 = 80 from the top-left, times 96 / 72. The `/Hidden` text sits in
        /// `/oc1`, so only one Glyphs element is written when that group is hidden.
        /// </summary>
        [Fact]
        public void GlyphOutputAsksTheEnvironmentForFontsAndLeavesOutHiddenGroups()
        {
            string path = MakePdf(pdf =>
            {
                PdfPage shown = pdf.AddPage();
                shown.MediaBox = new PdfRectangle(new PdfSharp.Drawing.XPoint(100, 100), new PdfSharp.Drawing.XPoint(300, 200));
                Content(shown, "BT /F1 12 Tf 110 120 Td (Hi) Tj ET /OC /oc1 BDC BT /F1 12 Tf (Hidden) Tj ET EMC");
                var descriptor = new PdfDictionary(pdf);
                descriptor.Elements.SetName("/FontName", "/ABCDEF+DejaVuSans");
                descriptor.Elements.SetName("/FontStretch", "/Condensed");
                var font = new PdfDictionary(pdf);
                font.Elements.SetName("/Subtype", "/TrueType");
                font.Elements["/FontDescriptor"] = descriptor;
                Indirect(pdf, font, "/Font", "/F1");
                Indirect(pdf, new PdfDictionary(pdf), "/Properties", "/oc1");
            });
            using var environment = new FontEnvironment();
            // Wrapping the recording environment lets the test see every font request the document
            // makes while encoding.
            using var documentEnvironment = DocumentEnvironment.CreateEnvironment(environment, null);
            using var document = new Document(documentEnvironment);
            document.OpenAsync(path).GetAwaiter().GetResult();
            using var page = new Page(document, 0);
            var encoder = new XpfPageEncoder { Resources = new Resources() };
            XmlElement glyphs = Encode(encoder, page, new HashSet<ObjectId> { IdOf(path, "/Properties", "/oc1") }, true).DocumentElement["Glyphs"];
            Assert.Equal("Hi", glyphs.GetAttribute("UnicodeString"));
            Assert.Equal(10 * 96 / 72.0, double.Parse(glyphs.GetAttribute("OriginX"), System.Globalization.CultureInfo.InvariantCulture), 3);
            Assert.Equal(80 * 96 / 72.0, double.Parse(glyphs.GetAttribute("OriginY"), System.Globalization.CultureInfo.InvariantCulture), 3);
            Assert.EndsWith("/DejaVuSans.ttf", glyphs.GetAttribute("FontUri"));
            Assert.Null(glyphs.NextSibling);
            FontDescriptor asked = environment.Asked.Single();
            // The font is requested once. The base font name drops the "ABCDEF+" prefix before the
            // plus sign, and `/Condensed` maps to a stretch of 75.
            Assert.Equal(("ABCDEF+DejaVuSans", "DejaVuSans", 75.0), (asked.FontName, asked.BaseFont, asked.FontStretch));
            // Without hidden groups, both text objects produce Glyphs elements.
            Assert.Equal(2, Encode(encoder, page, null, true).DocumentElement.GetElementsByTagName("Glyphs").Count);
        }
    }
}
