/*
 * Checks the basic lifecycle: a Document opened from a PDF written by PDFsharp reports its pages
 * and per-page rotation, holds the file open until it is disposed, and fails with Error on missing
 * or non-PDF input. The last test checks that creating an environment depends on the cache folder
 * existing and on the module being started.
 */
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace PDF.Tests
{
    public class StartTests : PdfTest
    {
        [Fact]
        public void OpensAPdfAndReadsPagesAndRotation()
        {
            string path = MakePdf(pdf =>
            {
                AddPages(pdf, 3);
                // Only the middle page is rotated, so pages 0 and 1 show both values.
                pdf.Pages[1].Rotate = 90;
            });
            using (Document document = Open(path))
            {
                Assert.Equal(3, document.PageCount);
                Assert.Same(DocumentEnvironment, document.Environment);
                using (var page = new Page(document, 1))
                {
                    Assert.Equal(90, page.Rotation);
                    Assert.Same(document, page.Document);
                }
                using (var page = new Page(document, 0))
                    Assert.Equal(0, page.Rotation);
                // Index 3 is one past the last of three pages.
                Assert.Throws<Error>(() => new Page(document, 3));
            }
        }

        [Fact]
        public void OpenedFileIsLockedUntilDisposed()
        {
            string path = MakePdf(pdf => AddPages(pdf, 1));
            Document document = Open(path);
            // Writing fails while the document is open and succeeds after Dispose.
            Assert.Throws<IOException>(() => File.OpenWrite(path).Dispose());
            document.Dispose();
            File.OpenWrite(path).Dispose();
        }

        [Fact]
        public async Task MissingAndNonPdfFilesFailWithError()
        {
            var document = new Document(DocumentEnvironment);
            var missing = await Assert.ThrowsAsync<Error>(() => document.OpenAsync(Path.Combine(Folder, "missing.pdf")));
            // A missing file fails with NoObject; a non-PDF file only needs a nonzero code.
            Assert.Equal((int)ErrorCode.NoObject, missing.Code);

            string text = Path.Combine(Folder, "text.pdf");
            File.WriteAllText(text, "not a PDF");
            var notPdf = await Assert.ThrowsAsync<Error>(() => new Document(DocumentEnvironment).OpenAsync(text));
            Assert.NotEqual(0, notPdf.Code);
        }

        [Fact]
        public void EnvironmentNeedsStartupAndKeepsItsSettings()
        {
            Assert.Same(Environment, DocumentEnvironment.Environment);
            Assert.False(Environment.IsEditor);
            Assert.True(Directory.Exists(Path.Combine(Folder, "cache")));
            // Fails because the cache folder does not exist.
            Assert.Throws<Error>(() => DocumentEnvironment.CreateEnvironment(Environment, Path.Combine(Folder, "absent"), false));
            Module.Cleanup();
            Assert.Throws<Error>(() => new TestEnvironment());
            // Restarting the module is needed because the fixture's Dispose calls Cleanup again.
            Module.Startup();
        }
    }
}
