/*
 * Tests the document's script engine through a TestEnvironment whose host callbacks append strings
 * to a list, so each test checks the exact order and values of what a script triggers. Scripts
 * come from EvaluateScript, from a PDF's named JavaScript tree and from its open action. Posted
 * Event objects go through the same queue, which pausing scripts or turning off interactive
 * features holds back. LoggingEnvironment runs UI actions inline and keeps every log line, so a
 * test can evaluate through a second environment and inspect what it logged.
 */
using System.Collections.Generic;
using PdfSharp.Pdf;
using Xunit;

namespace PDF.Tests
{
    public class ScriptTests : PdfTest
    {
        /// <summary>
        /// Builds a PDF with count blank pages through MakePdf and opens it with Open. MakePdf's
        /// default file name means each call overwrites the same input.pdf in the test's folder.
        /// </summary>
        private Document OpenPages(int count) => Open(MakePdf(pdf => AddPages(pdf, count)));


        [Fact]
        public void ScriptRaisesHostCallbacksWithItsValues()
        {
            // Declared before the handlers because the Alert closure reads
            // document.IsProcessingScript; the using statement below assigns it.
            Document document = null;
            var calls = new List<string>();
            Environment.EventProcessingStarted = (s, e) => calls.Add("started");
            Environment.EventProcessingEnded = (s, e) => calls.Add("ended");
            Environment.ConsoleWrite = (s, e) => calls.Add("write " + e.Text);
            Environment.Beep = (s, e) => calls.Add("beep " + e.Type);
            Environment.Alert = (s, e) =>
            {
                calls.Add($"alert {e.Message} {e.Icon} {e.Type} {e.Title} {document.IsProcessingScript}");
                // The Yes result reaches the script as 4, which the following console.println
                // writes as "write 4\n".
                e.Result = AlertResult.Yes;
            };
            Environment.Print = (s, e) => { var p = (PrintEventArgs)e; calls.Add($"print {p.StartPage}-{p.EndPage} {p.PrintDlgBox} {p.CancelDlgBox} {p.PrintAnnotations}"); };
            Environment.GoToPage = (s, e) => calls.Add("page " + e.Page);
            using (document = OpenPages(5))
            {
                // Trace: numPages is 5; beep(1) maps to Warning; alert icon 2 maps to Question and
                // type 3 to YesNoCancel; print(false, 1, 2) gives pages 1-2 with no print dialog.
                // Setting pageNum to 9 on a 5-page document raises no GoToPage, and reading
                // pageNum afterwards still gives 3.
                document.EvaluateScript("console.println(this.numPages); app.beep(1); var r = app.alert('Sure?', 2, 3, 'Q');" +
                    " console.println(r); this.print(false, 1, 2); this.pageNum = 3; this.pageNum = 9; console.println(this.pageNum);");
                // started and ended bracket the whole evaluation once, not each statement.
                Assert.Equal(new[] { "started", "write 5\n", "beep Warning", "alert Sure? Question YesNoCancel Q True", "write 4\n",
                    "print 1-2 False True True", "page 3", "write 3\n", "ended" }, calls);
                // IsProcessingScript is true inside the alert callback and false once
                // EvaluateScript returns.
                Assert.False(document.IsProcessingScript);
            }
        }

        [Fact]
        public void AlertAndPrintTakeNamedParameters()
        {
            var calls = new List<string>();
            Environment.Alert = (s, e) => calls.Add($"alert {e.Message} {e.Icon} {e.Type} {e.Title}");
            Environment.Print = (s, e) => { var p = (PrintEventArgs)e; calls.Add($"print {p.StartPage}-{p.EndPage} {p.PrintDlgBox}"); };
            using (Document document = OpenPages(3))
                document.EvaluateScript("app.alert({cMsg: 'Hi', nIcon: 3, nType: 2, cTitle: 'T'}); this.print({bUI: false, nStart: 1})");
            Assert.Equal(new[] { "alert Hi Status YesNo T", "print 1-1 False" }, calls);
        }

        [Fact]
        public void DocumentScriptsRunOnOpenInOrder()
        {
            string path = MakePdf(pdf =>
            {
                AddPages(pdf, 1);
                // Local helper that builds a JavaScript action dictionary holding the given script
                // text.
                PdfDictionary Js(string script) { var a = new PdfDictionary(pdf); a.Elements.SetName("/S", "/JavaScript"); a.Elements.SetString("/JS", script); return a; }
                PdfDictionary names = new PdfDictionary(pdf), tree = new PdfDictionary(pdf);
                // The name tree lists "b" before "a", yet the expected output runs "a" first, so
                // named scripts run in name order rather than file order.
                tree.Elements["/Names"] = new PdfArray(pdf, new PdfString("b"), Js("console.println('b')"), new PdfString("a"), Js("app.alert('a')"));
                names.Elements["/JavaScript"] = tree;
                pdf.Internals.Catalog.Elements["/Names"] = names;
                // missing() fails after the println; the output before it is kept and Open still
                // succeeds.
                pdf.Internals.Catalog.Elements["/OpenAction"] = Js("console.println('open'); missing()");
            });
            var calls = new List<string>();
            Environment.EventProcessingStarted = (s, e) => calls.Add("[");
            Environment.EventProcessingEnded = (s, e) => calls.Add("]");
            Environment.ConsoleWrite = (s, e) => calls.Add(e.Text);
            Environment.Alert = (s, e) => calls.Add(e.Message);
            // Each named script and the open action gets its own start/end bracket, and the open
            // action runs last.
            using (Open(path))
                Assert.Equal("[a][b\n][open\n]", string.Concat(calls));
        }

        [Fact]
        public void OpenEndsWithFailedWhenAHostHandlerThrows()
        {
            string path = MakePdf(pdf =>
            {
                AddPages(pdf, 1);
                var action = new PdfDictionary(pdf);
                action.Elements.SetName("/S", "/JavaScript");
                action.Elements.SetString("/JS", "app.alert('open action ran')");
                pdf.Internals.Catalog.Elements["/OpenAction"] = action;
            });
            // A throwing host handler, unlike a failing script statement, makes the whole open
            // fail.
            Environment.Alert = (s, e) => throw new System.InvalidOperationException(e.Message);
            var document = new Document(DocumentEnvironment);
            // OpenAsync is called directly rather than through Open so the faulted task can be
            // inspected instead of rethrowing.
            System.Threading.Tasks.Task open = document.OpenAsync(path);
            // WaitAny returns 0 only if the open finished within 30 seconds, so a hang fails the
            // test instead of blocking it.
            Assert.Equal(0, System.Threading.Tasks.Task.WaitAny(new[] { open }, System.TimeSpan.FromSeconds(30)));
            Assert.Equal((int)ErrorCode.Failed, Assert.IsType<Error>(open.Exception?.InnerException).Code);
        }

        [Fact]
        public void ScriptErrorThrowsAndIsLogged()
        {
            using (Document document = OpenPages(1))
            using (var other = new LoggingEnvironment())
            {
                // An unfinished call is a script error: it throws Failed and leaves exactly one
                // log line, whose "Error " prefix is the level name added by
                // LoggingEnvironment.Log.
                Assert.Equal((int)ErrorCode.Failed, Assert.Throws<Error>(() => other.EvaluateScript(document, "app.alert(")).Code);
                Assert.StartsWith("Error ", Assert.Single(other.Logged));
                // A script type other than JavaScript is refused with Unsupported.
                Assert.Equal((int)ErrorCode.Unsupported, Assert.Throws<Error>(() => document.EvaluateScript("1", "text/vbscript")).Code);
                // The environment that evaluates gets the host calls, not the document's own.
                string written = null;
                Environment.ConsoleWrite = (s, e) => written = "document";
                other.ConsoleWrite = (s, e) => written = e.Text;
                other.EvaluateScript(document, "console.println('x')");
                Assert.Equal("x\n", written);
            }
        }

        [Fact]
        public void PostedEventsRunAfterTheScriptAndWhileNotPaused()
        {
            using (Document document = OpenPages(1))
            using (var posted = new Event())
            {
                // seen records completed at the moment the script's console callback posts the
                // event.
                int completed = 0, seen = -1;
                posted.Completed += (s, e) => completed++;
                Environment.ConsoleWrite = (s, e) => { document.Post(posted); seen = completed; };
                document.EvaluateScript("console.println(1)");
                // (0, 1): the event posted during the script did not run inside it, but it had run
                // by the time EvaluateScript returned.
                Assert.Equal((0, 1), (seen, completed));
                document.PauseScripts();
                // While paused, a posted event stays in the queue until ResumeScripts.
                document.Post(posted);
                Assert.Equal(1, completed);
                Assert.False(document.IsEventQueueEmpty);
                document.ResumeScripts();
                Assert.Equal(2, completed);
                Assert.True(document.IsEventQueueEmpty);
                posted.Completed += (s, e) => throw new System.InvalidOperationException("handler");
                // A throwing Completed handler propagates out of Post, and the earlier handler has
                // already run, so completed still reaches 3.
                Assert.Equal("handler", Assert.Throws<System.InvalidOperationException>(() => document.Post(posted)).Message);
                Assert.Equal(3, completed);
            }
        }

        [Fact]
        public void NothingRunsWhileInteractiveFeaturesAreOff()
        {
            using (Document document = OpenPages(1))
            using (var posted = new Event())
            {
                int calls = 0;
                Environment.ConsoleWrite = (s, e) => calls++;
                posted.Completed += (s, e) => calls++;
                Assert.True(document.CanSaveWritableForm);
                // With interactive features off, neither the script nor the posted event runs.
                document.InteractiveFeaturesEnabled = false;
                document.EvaluateScript("console.println(1)");
                document.Post(posted);
                Assert.Equal(0, calls);
                Assert.False(document.InteractiveFeaturesEnabled);
                document.InteractiveFeaturesEnabled = true;
                // After re-enabling, the count rises to 1, so only one of the two blocked calls is
                // delivered.
                Assert.Equal(1, calls);
            }
        }
    }

    /// <summary>
    /// Like TestEnvironment, but it also records every log call, for checking what a failed script
    /// writes.
    /// </summary>
    public class LoggingEnvironment : Environment
    {
        /// <summary>
        /// Each entry is the level name, a space, then the message.
        /// </summary>
        public readonly List<string> Logged = new List<string>();

        public LoggingEnvironment() : base(true, false)
        {
        }

        /// <summary>
        /// Runs UI work inline, so host callbacks happen synchronously on the test thread.
        /// </summary>
        protected override void RunOnUIThread(IAction action) => action.Run();

        public override void Log(LogLevel level, string message) => Logged.Add(level + " " + message);
    }
}
