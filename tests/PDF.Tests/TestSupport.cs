using System;
using System.IO;
using System.Threading.Tasks;
using PdfSharp.Pdf;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PDF.Tests
{
    /// <summary>
    /// An environment that runs the host's actions on the calling thread.
    /// </summary>
    public class TestEnvironment : Environment
    {
        public TestEnvironment() : base(true, false)
        {
        }

        protected override void RunOnUIThread(IAction action)
        {
            action.Run();
        }
    }

    /// <summary>
    /// Starts the library for each test and cleans up after it; makes input PDFs in a temp folder.
    /// </summary>
    public class PdfTest : IDisposable
    {
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "pdf-tests-" + Guid.NewGuid().ToString("N"));
        protected readonly TestEnvironment Environment;
        protected readonly DocumentEnvironment DocumentEnvironment;

        public PdfTest()
        {
            Directory.CreateDirectory(Folder);
            Module.Startup();
            Environment = new TestEnvironment();
            DocumentEnvironment = DocumentEnvironment.CreateEnvironment(Environment, Path.Combine(Folder, "cache"));
        }

        /// <summary>
        /// Saves a PDF made by the caller with PDFsharp and returns its path.
        /// </summary>
        protected string MakePdf(Action<PdfDocument> build, string name = "input.pdf")
        {
            var pdf = new PdfDocument();
            build(pdf);
            string path = Path.Combine(Folder, name);
            pdf.Save(path);
            return path;
        }

        protected static void AddPages(PdfDocument pdf, int count)
        {
            for (int i = 0; i < count; i++)
                pdf.AddPage();
        }

        protected Document Open(string path)
        {
            var document = new Document(DocumentEnvironment);
            document.OpenAsync(path).GetAwaiter().GetResult();
            return document;
        }

        public virtual void Dispose()
        {
            DocumentEnvironment.Dispose();
            Environment.Dispose();
            Module.Cleanup();
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }
}
