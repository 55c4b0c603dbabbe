/*
 * Tests for reading, clicking, editing and saving a document's bookmark outline. Each test first
 * builds a small PDF with PdfSharp, opens it as a Document, and then drives the Outline through
 * item clicks, selection, deletes, moves and property changes. Results are checked two ways:
 * through handlers set on Environment and on the document's events, and by reading the saved file
 * back with PdfReader. Shape turns an outline into a short string of target pages so that a whole
 * tree can be compared in one assertion. MakeActions builds a shared set of bookmarks, one for
 * each kind of action that the click tests use.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.IO;
using Xunit;

namespace PDF.Tests
{
    public class OutlineTests : PdfTest
    {
        // Six pages; bookmarks A(A1, A2), B, C(C1) going to pages 0 to 5, then the caller's.
        private string MakeOutline(System.Action<PdfDocument> more = null) => MakePdf(pdf =>
        {
            AddPages(pdf, 6);
            // Passing true as the third argument to Outlines.Add marks A as open in the file.
            PdfOutline a = pdf.Outlines.Add("A", pdf.Pages[0], true);
            a.Outlines.Add("A1", pdf.Pages[1]);
            a.Outlines.Add("A2", pdf.Pages[2]);
            pdf.Outlines.Add("B", pdf.Pages[3]);
            pdf.Outlines.Add("C", pdf.Pages[4]).Outlines.Add("C1", pdf.Pages[5]);
            more?.Invoke(pdf);
        });

        // A dictionary with /S type (none when null) and one entry.
        private static PdfDictionary Act(PdfDocument pdf, string type, string key = null, PdfItem value = null)
        {
            var dictionary = new PdfDictionary(pdf);
            if (type != null)
                dictionary.Elements.SetName("/S", type);
            if (key != null)
                dictionary.Elements[key] = value;
            return dictionary;
        }

        /// <summary>
        /// The new item is created without a target page, so clicking it runs only the /A action
        /// set here.
        /// </summary>
        private static void AddItem(PdfDocument pdf, string title, PdfDictionary action) => pdf.Outlines.Add(title, null).Elements["/A"] = action;

        /// <summary>
        /// Builds an explicit destination array of the given page's reference and a fit type such
        /// as /Fit or /FitH, with no further coordinates.
        /// </summary>
        private static PdfArray Dest(PdfDocument pdf, PdfObject page, string type) => new PdfArray(pdf, page.Reference, new PdfName(type));

        // Each item as the page that clicking it goes to, with its children in brackets.
        private string Shape(IEnumerable items)
        {
            var parts = new List<string>();
            foreach (Outline.Item item in items)
            {
                // Stays -1 when clicking an item does not go to a page, for example when it only
                // runs an action through Exec.
                int page = -1;
                // The handler writes to this iteration's own local, so it has to be set again for
                // each item.
                Environment.GoToPage = (s, e) => page = e.Page;
                // The click must come before the recursive call, because Shape(item) sets
                // Environment.GoToPage to a handler for another local.
                item.Click();
                string children = Shape(item);
                // For the tree MakeOutline builds, this gives "0(1,2),3,4(5)": A goes to page 0
                // and holds A1 and A2, and C goes to page 4 and holds C1.
                parts.Add(page + (children.Length > 0 ? "(" + children + ")" : ""));
            }
            return string.Join(",", parts);
        }

        private static Outline.Item[] Items(IEnumerable items) => items.Cast<Outline.Item>().ToArray();

        [Fact]
        public void ReadsTheBookmarkTreeInOrder()
        {
            using (Document document = Open(MakeOutline()))
                Assert.Equal("0(1,2),3,4(5)", Shape(document.Outline));
        }

        [Fact]
        public void TheOutlineIsReadAgainAfterARestoredState()
        {
            using (Document document = Open(MakeOutline()))
            {
                // This Outline is fetched before the state is pushed and restored, and it stays in
                // use after the restore.
                Outline outline = document.Outline;
                document.PushState();
                using (var page = new Page(document, 0))
                    page.Rotate(90);
                document.RestoreLastStableState();
                Assert.Equal("0(1,2),3,4(5)", Shape(document.Outline));
                // Items(outline)[1] is B. It is made bold, that change is reverted, and then it is
                // made italic, so only the italic flag should reach the file.
                Items(outline)[1].Bold = true;
                outline.RevertChanges();
                Items(outline)[1].Italic = true;
                string path = Path.Combine(Folder, "restored.pdf");
                document.SaveOptimizedAsync(path, System.Threading.CancellationToken.None, null).GetAwaiter().GetResult();
                // In a saved outline item's /F, 1 is the italic bit and 2 the bold bit, so exactly
                // 1 shows that RevertChanges undid the bold change.
                Assert.Equal(1, PdfReader.Open(path, PdfDocumentOpenMode.Import).Outlines[1].Elements.GetInteger("/F"));
            }
        }

        [Fact]
        public void DeletesMovesAndRevertsWithIndexPathEvents()
        {
            using (Document document = Open(MakeOutline()))
            {
                Outline outline = document.Outline;
                Outline.Item[] top = Items(outline);
                var events = new List<string>();
                document.OutlineItemDeleted += (s, e) => events.Add("D" + string.Join(".", e.IndexPath));
                document.OutlineItemMoved += (s, e) => events.Add("M" + string.Join(".", e.Source) + ">" + string.Join(".", e.Destination));
                outline.CollectionChanged += (s, e) => events.Add(e.Action.ToString());
                // Only the root and A are watched. Changes to C's children raise no
                // CollectionChanged entry in this list.
                top[0].CollectionChanged += (s, e) => events.Add("A." + e.Action);

                Assert.Equal((int)ErrorCode.NothingToDo, Assert.Throws<Error>(() => outline.DeleteSelectedItems()).Code);
                // Selects A1 and deletes it. This logs A.Remove from A and D0.0, because A1 was
                // child 0 of root item 0.
                outline.SelectItem(Items(top[0])[0]);
                outline.DeleteSelectedItems();
                Assert.Equal("0(2),3,4(5)", Shape(outline));
                outline.SelectItem(Items(top[2])[0]);
                // Moves C1 to the root at index 0. Its source path is 2.0 because C is root item
                // 2, and the root order becomes C1, A, B, C.
                outline.MoveSelectedItems(null, 0);
                Assert.Equal("5,0(2),3,4", Shape(outline));
                outline.SelectItem(top[1]);
                // Moves B into A at index 0. B was root item 2 by then, and A is now root item 1,
                // so the event reads M2>1.0.
                outline.MoveSelectedItems(top[0], 0);
                Assert.Equal("5,0(3,2),4", Shape(outline));
                outline.SelectItem(top[0]);
                // Index 3 points past the last of the three root items, counted before A is taken
                // out. Once A is removed from index 1 it ends at index 2, which is why the event
                // reads M1>2.
                outline.MoveSelectedItems(null, 3);
                Assert.Equal("5,4,0(3,2)", Shape(outline));
                Assert.Equal(new[] { "A.Remove", "D0.0", "Add", "M2.0>0", "Remove", "A.Add", "M2>1.0", "Move", "M1>2" }, events);

                outline.SelectItem(top[0]);
                // Moving an item into one of its own children is rejected with InvalidArgument.
                Assert.Equal((int)ErrorCode.InvalidArgument, Assert.Throws<Error>(() => outline.MoveSelectedItems(Items(top[0])[0], 0)).Code);
                outline.RevertChanges();
                // RevertChanges reports itself to the root as a single Reset, not as separate
                // removes and adds.
                Assert.Equal("Reset", events.Last());
                Assert.Equal("0(1,2),3,4(5)", Shape(outline));
            }
        }

        [Fact]
        public async Task ItemPropertiesActionsAndMovesAreSaved()
        {
            string path = MakeOutline(pdf =>
            {
                // Item U, at root index 3, carries a URI action.
                AddItem(pdf, "U", Act(pdf, "/URI", "/URI", new PdfString("https://example.com/")));
                // Two form fields: "name" has a typed value and a default, while "other" has only
                // a value.
                PdfDictionary name = Act(pdf, null, "/T", new PdfString("name")), other = Act(pdf, null, "/T", new PdfString("other"));
                name.Elements["/V"] = new PdfString("typed");
                name.Elements["/DV"] = new PdfString("default");
                other.Elements["/V"] = new PdfString("kept");
                pdf.Internals.AddObject(name);
                pdf.Internals.AddObject(other);
                pdf.Internals.Catalog.Elements["/AcroForm"] = Act(pdf, null, "/Fields", new PdfArray(pdf, name.Reference, other.Reference));
                // Item R, at root index 4, runs a ResetForm action that lists only the field
                // "name".
                AddItem(pdf, "R", Act(pdf, "/ResetForm", "/Fields", new PdfArray(pdf, new PdfString("name"))));
            });
            string saved = Path.Combine(Folder, "saved.pdf");
            using (Document document = Open(path))
            {
                Outline.Item[] items = Items(document.Outline);
                Outline.Item a2 = Items(items[0])[1];
                var changes = new List<string>();
                document.OutlineItemChanged += (s, e) => changes.Add(string.Join(".", e.IndexPath));
                a2.PropertyChanged += (s, e) => changes.Add("P" + e.PropertyName);
                Action uri = null;
                Environment.Exec = (s, e) => uri = e.Action;
                // This click does not change the page. It passes U's URI action to Exec, which
                // stores it so it can be given to A2.
                items[3].Click();
                a2.Bold = true;
                a2.Italic = true;
                a2.Color = 0xFF8000;
                a2.Action = uri;
                // Clearing U's action makes a second click do nothing, so Exec is not called and
                // uri stays null.
                items[3].Action = null;
                uri = null;
                items[3].Click();
                Assert.Null(uri);
                // Clicking R resets "name" to its /DV. "other" is not listed, so it keeps its
                // value, as the last assertion checks.
                items[4].Click();
                // Each of the four property sets on A2 (index path 0.1) raises PropertyChanged
                // with an empty or null name and then OutlineItemChanged. Clearing U's action adds
                // path 3.
                Assert.Equal(new[] { "P", "0.1", "P", "0.1", "P", "0.1", "P", "0.1", "3" }, changes);
                document.Outline.SelectItem(items[1]);
                // B moves to the front of the root, so the saved titles read B, A, C, U, R.
                document.Outline.MoveSelectedItems(null, 0);
                await document.SaveOptimizedAsync(saved, default, null);
            }
            PdfDocument result = PdfReader.Open(saved, PdfDocumentOpenMode.Import);
            Assert.Equal(new[] { "B", "A", "C", "U", "R" }, result.Outlines.Select(o => o.Title));
            PdfOutline saved2 = result.Outlines[1].Outlines[1];
            // 3 is the italic bit 1 plus the bold bit 2.
            Assert.Equal(3, saved2.Elements.GetInteger("/F"));
            PdfArray color = saved2.Elements.GetArray("/C");
            // 0xFF8000 splits into 255, 128 and 0, which are 1.0, about 0.502 and 0 in PDF color
            // space. Rounded to one place they are 1, 0.5 and 0.
            Assert.Equal(new[] { 1, 0.5, 0 }, new[] { 0, 1, 2 }.Select(i => System.Math.Round(color.Elements.GetReal(i), 1)));
            Assert.Equal("https://example.com/", saved2.Elements.GetDictionary("/A").Elements.GetString("/URI"));
            Assert.Null(result.Outlines[3].Elements["/A"]);
            PdfArray fields = result.Internals.Catalog.Elements.GetDictionary("/AcroForm").Elements.GetArray("/Fields");
            // The reset field now holds its default, and the field it did not list still holds
            // "kept".
            Assert.Equal(new[] { "default", "kept" }, fields.Elements.Select(f => ((PdfDictionary)((PdfReference)f).Value).Elements.GetString("/V")));
        }

        // After A, B, C: G, NextPage, PrevPage, LastPage, FirstPage, Print, N, D, X, O, U (13), R (14), none.
        private string MakeActions() => MakeOutline(pdf =>
        {
            // An indirect object that is not a page, used below as the destination target of item
            // O.
            var notPage = new PdfDictionary(pdf);
            pdf.Internals.AddObject(notPage);
            // The catalog's /Dests dictionary maps the name /old to page 1.
            pdf.Internals.Catalog.Elements["/Dests"] = Act(pdf, null, "/old", Dest(pdf, pdf.Pages[1], "/Fit"));
            // The /Names tree maps the string "chapter" to page 5.
            PdfDictionary tree = Act(pdf, null, "/Names", new PdfArray(pdf, new PdfString("chapter"), Dest(pdf, pdf.Pages[5], "/Fit")));
            pdf.Internals.Catalog.Elements["/Names"] = Act(pdf, null, "/Dests", tree);
            AddItem(pdf, "G", Act(pdf, "/GoTo", "/D", Dest(pdf, pdf.Pages[3], "/FitH")));
            foreach (string name in new[] { "/NextPage", "/PrevPage", "/LastPage", "/FirstPage", "/Print" })
                AddItem(pdf, name, Act(pdf, "/Named", "/N", new PdfName(name)));
            AddItem(pdf, "N", Act(pdf, "/GoTo", "/D", new PdfString("chapter")));
            AddItem(pdf, "D", Act(pdf, "/GoTo", "/D", new PdfName("/old")));
            AddItem(pdf, "X", Act(pdf, "/GoTo", "/D", new PdfString("missing")));
            AddItem(pdf, "O", Act(pdf, "/GoTo", "/D", Dest(pdf, notPage, "/FitH")));
            AddItem(pdf, "U", Act(pdf, "/URI", "/URI", new PdfString("https://example.com/")));
            AddItem(pdf, "R", Act(pdf, "/GoToR", "/F", new PdfString("other.pdf")));
            pdf.Outlines.Add("none", null);
        });

        [Fact]
        public void ClickingItemsGoesToPagesPrintsAndHandsOtherActionsToExec()
        {
            using (Document document = Open(MakeActions()))
            {
                var events = new List<string>();
                var types = new List<DestinationType>();
                Environment.GoToPage = (s, e) => events.Add("p" + e.Page);
                Environment.Print = (s, e) => events.Add("print");
                Environment.Exec = (s, e) =>
                {
                    events.Add(e.Action.GetType().Name);
                    if (e.Action is ActionGoTo goTo)
                        types.Add(goTo.Destination.Type);
                };
                // Skip(3) leaves out A, B and C. The remaining items are G at index 3 through
                // "none" at index 15.
                foreach (Outline.Item item in Items(document.Outline).Skip(3))
                    item.Click();
                // The page-relative actions count from the page the previous click went to: G goes
                // to 3, so NextPage gives 4 and PrevPage 3. The string "chapter" and the name /old
                // resolve to pages 5 and 1. "missing" and the non-page target O are handed to Exec
                // as GoTo actions, while "none" produces no event.
                Assert.Equal(new[] { "p3", "p4", "p3", "p5", "p0", "print", "p5", "p1", "ActionGoTo", "ActionGoTo", "ActionURI", "ActionGoToRemote" }, events);
                // The unresolved "missing" keeps its Named destination type, and O keeps the FitH
                // type of its array.
                Assert.Equal(new[] { DestinationType.Named, DestinationType.FitH }, types);
            }
        }

        [Fact]
        public void ASequenceRunsItsActionsInOrder()
        {
            using (Document document = Open(MakeActions()))
            {
                Outline.Item[] items = Items(document.Outline);
                var actions = new List<Action>();
                Environment.Exec = (s, e) => actions.Add(e.Action);
                // Items 13 and 14 are U and R, so actions[0] is the URI action and actions[1] the
                // GoToR action.
                items[13].Click();
                items[14].Click();
                using (var sequence = new ActionSequence(document))
                {
                    // Sequence trace: Add gives [URI], Insert at 0 gives [GoToR, URI], Add gives
                    // [GoToR, URI, GoToR], and RemoveAction(2) gives [GoToR, URI].
                    sequence.AddAction(actions[0]);
                    sequence.InsertAction(0, actions[1]);
                    sequence.AddAction(actions[1]);
                    sequence.RemoveAction(2);
                    // Removing at 5, past the end of two entries, does not throw, whereas
                    // inserting at 5 does.
                    sequence.RemoveAction(5);
                    Assert.Equal((int)ErrorCode.InvalidArgument, Assert.Throws<Error>(() => sequence.InsertAction(5, actions[0])).Code);
                    // The sequence is set on B and then disposed, but B's click still runs both
                    // actions.
                    items[1].SetActionSequence(sequence);
                }
                // The list still holds the two actions collected from U and R, so it is cleared
                // before B is clicked.
                actions.Clear();
                items[1].Click();
                Assert.Equal(new[] { typeof(ActionGoToRemote), typeof(ActionURI) }, actions.Select(a => a.GetType()));
            }
        }

        [Fact]
        public void AJavaScriptActionRunsItsScript()
        {
            string path = MakeOutline(pdf => AddItem(pdf, "J", Act(pdf, "/JavaScript", "/JS", new PdfString("app.alert('from the outline')"))));
            using (Document document = Open(path))
            {
                string message = null;
                Environment.Alert = (s, e) => message = e.Message;
                // Index 3 is J, the first item after A, B and C. Its script's app.alert reaches
                // Environment.Alert.
                Items(document.Outline)[3].Click();
                Assert.Equal("from the outline", message);
            }
        }

        [Fact]
        public void ALaunchActionGivesItsFileSpecification()
        {
            string path = MakeOutline(pdf =>
            {
                // The embedded file's /Params /Size is 5, which is also the length of the "hello"
                // stream.
                PdfDictionary file = Act(pdf, null, "/Params", Act(pdf, null, "/Size", new PdfInteger(5)));
                file.CreateStream(System.Text.Encoding.ASCII.GetBytes("hello"));
                pdf.Internals.AddObject(file);
                // The file specification names readme.txt and points to the embedded file through
                // /EF /F.
                PdfDictionary specification = Act(pdf, null, "/EF", Act(pdf, null, "/F", file.Reference));
                specification.Elements["/F"] = new PdfString("readme.txt");
                AddItem(pdf, "L", Act(pdf, "/Launch", "/F", specification));
            });
            using (Document document = Open(path))
            {
                ActionLaunch launch = null;
                Environment.Exec = (s, e) => launch = (ActionLaunch)e.Action;
                Items(document.Outline)[3].Click();
                Assert.Equal("readme.txt", launch.FileSpecification.Name);
                Assert.Equal(5, launch.FileSpecification.Size);
            }
        }
    }
}
