/*
 * Opens one PDF synchronously and prints its page count and the rotation of each page. The module
 * is started before any PDF object is created. The using blocks dispose the document first, then
 * its document environment, then the console environment, and only after that does the finally
 * block run Cleanup.
 */
using System;
using System.IO;

/// <summary>
/// Opens the PDF named on the command line and prints its page count and each page's rotation.
/// </summary>
internal static class Program
{
    private class ConsoleEnvironment : PDF.Environment
    {
        public ConsoleEnvironment() : base(true, false)
        {
        }

        protected override void RunOnUIThread(PDF.IAction action)
        {
            action.Run();
        }
    }

    private static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: example <file.pdf>");
            // Exit codes are 2 for wrong usage, 1 for a PDF.Error and 0 for success.
            return 2;
        }
        PDF.Module.Startup();
        try
        {
            using (var environment = new ConsoleEnvironment())
            using (var documentEnvironment = PDF.DocumentEnvironment.CreateEnvironment(environment, Path.Combine(Path.GetTempPath(), "pdf-example-cache")))
            using (var document = new PDF.Document(documentEnvironment))
            {
                document.OpenAsync(args[0]).GetAwaiter().GetResult();
                Console.WriteLine("Pages: " + document.PageCount);
                for (int i = 0; i < document.PageCount; i++)
                {
                    // Page indices run from 0, but the printout counts pages from 1.
                    using (var page = new PDF.Page(document, i))
                        Console.WriteLine("Page " + (i + 1) + ": rotation " + page.Rotation);
                }
            }
        }
        catch (PDF.Error error)
        {
            Console.Error.WriteLine("error " + error.Code);
            return 1;
        }
        finally
        {
            PDF.Module.Cleanup();
        }
        return 0;
    }
}
