/*
 * Tests for page insertion and removal, page labels, rotation, saving over the opened file, and
 * state push and restore on a Document. Each test builds a small PDF with PdfSharp, opens it, and
 * checks both the open document's properties and events and, after a save, the file as read back
 * with PdfReader. Labels writes a /PageLabels number tree, and Styles reads the label style of
 * each page back as a comma-joined list of numbers. Several tests also check IsModified and how
 * DisableModifications and EnableModifications gate each kind of change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace PDF.Tests
{
    public class PagesTests : PdfTest
    {
        /// <summary>
        /// Collects the progress values that a save reports. Report takes a lock because the values
        /// may come in from another thread.
        /// </summary>
        private class Recorder : IProgress<float>
        {
            public readonly List<float> Values = new List<float>();
            public void Report(float value) { lock (Values) Values.Add(value); }
        }

        /// <summary>
        /// A 200 by 300 rectangle used as the box for inserted pages.
        /// </summary>
        private static readonly Rect Box = new Rect(new Point(0, 0), new Point(200, 300));

        /// <summary>
        /// Each (Page, Style) pair adds a start page index and a label dictionary to /Nums. A null
        /// style leaves /S out of that dictionary.
        /// </summary>
        internal static void Labels(PdfDocument pdf, params (int Page, string Style)[] ranges)
        {
            var nums = new PdfArray(pdf);
            foreach (var (page, style) in ranges)
            {
                var label = new PdfDictionary(pdf);
                if (style != null)
                    label.Elements.SetName("/S", style);
                nums.Elements.Add(new PdfInteger(page));
                nums.Elements.Add(label);
            }
            var tree = new PdfDictionary(pdf);
            tree.Elements["/Nums"] = nums;
            pdf.Internals.Catalog.Elements["/PageLabels"] = tree;
        }

        /// <summary>
        /// Lists each page's label style as its integer value, in page order.
        /// </summary>
        private static string Styles(Document document) => string.Join(",", Enumerable.Range(0, document.PageCount).Select(i => (int)document.GetPageLabelStyle(i)));

        private string Save(Document document, string name = "out.pdf")
        {
            string path = Path.Combine(Folder, name);
            // The save is awaited synchronously so the helper can be used in tests that are not
            // async.
            document.SaveOptimizedAsync(path, CancellationToken.None, null).GetAwaiter().GetResult();
            return path;
        }

        [Fact]
        public void InsertsPagesWithTheirBoxAndUserUnit()
        {
            using (Document document = Open(MakePdf(pdf => AddPages(pdf, 3))))
            {
                PageRangeEventArgs inserted = null;
                document.PagesInserted += (s, e) => inserted = e;
                // Inserts two pages at index 1 with Box and a user unit of 2.0. The event reports
                // the inclusive range 1 to 2.
                document.InsertPages(1, 2, Box, 2.0, true);
                Assert.Equal((1, 2), (inserted.FromPage, inserted.ToPage));
                Assert.Equal(5, document.PageCount);
                // There are five pages now, so 7 is past the end.
                Assert.Throws<Error>(() => document.InsertPage(7, Box));
                PdfDocument saved = PdfReader.Open(Save(document), PdfDocumentOpenMode.Import);
                Assert.Equal(5, saved.PageCount);
                Assert.Equal(new[] { 200.0, 300.0 }, new[] { saved.Pages[2].MediaBox.Width, saved.Pages[2].MediaBox.Height });
                // Page 1 is one of the inserted pages and has the user unit, while page 3 is an
                // original page and has none.
                Assert.Equal(2.0, saved.Pages[1].Elements.GetReal("/UserUnit"));
                Assert.False(saved.Pages[3].Elements.ContainsKey("/UserUnit"));
            }
        }

        [Fact]
        public void RemovesPagesAndReportsTheirIds()
        {
            string path = MakePdf(pdf => AddPages(pdf, 4));
            // Collects the object number and generation of the file's pages 1 and 2, which are the
            // pages removed below.
            var ids = PdfReader.Open(path, PdfDocumentOpenMode.Import).Pages.Cast<PdfPage>().Skip(1).Take(2)
                .Select(p => new ObjectId((uint)p.Reference.ObjectNumber, (uint)p.Reference.GenerationNumber)).ToList();
            using (Document document = Open(path))
            {
                PageRangeIdsEventArgs removed = null;
                document.PagesRemoved += (s, e) => removed = e;
                // Page 3 plus two pages runs past the fourth and last page.
                Assert.Throws<IndexOutOfRangeException>(() => document.RemovePages(3, 2));
                document.RemovePages(1, 2);
                Assert.Equal(1, removed.FromPage);
                // The ids are reported in page order and match the ones read from the file.
                Assert.Equal(ids, removed.Ids);
                Assert.Equal(2, document.PageCount);
            }
        }

        [Fact]
        public void CurrentPageFollowsInsertedAndRemovedPages()
        {
            using (Document document = Open(MakePdf(pdf => AddPages(pdf, 6))))
            {
                var seen = new List<string>();
                Environment.ConsoleWrite = (s, e) => seen.Add(e.Text);
                // Pages are counted from 0 here, so page 3 is the fourth of six.
                document.EvaluateScript("this.pageNum = 3");
                foreach (System.Action change in new System.Action[] { () => document.InsertPage(0, Box), () => document.RemovePages(3, 2), () => document.RemovePages(1, 4) })
                {
                    change();
                    document.EvaluateScript("console.println(this.pageNum)");
                }
                // Trace: inserting at 0 moves page 3 to 4. Removing pages 3 and 4 takes out the
                // current page, which becomes 3, the page after the removed block. Removing pages
                // 1 to 4 of the remaining five leaves only page 0. println adds the "\n".
                Assert.Equal(new[] { "4\n", "3\n", "0\n" }, seen);
            }
        }

        [Fact]
        public void ExtendsAndSplitsPageLabelRanges()
        {
            using (Document document = Open(MakePdf(pdf => { AddPages(pdf, 5); Labels(pdf, (0, "/R"), (2, "/D")); })))
            {
                var changes = new List<(int, int)>();
                document.PageLabelsChanged += (s, e) => changes.Add((e.FromPage, e.ToPage));
                document.ExtendPrecedingPageLabelRange(2, 3);
                // The first change raises PageLabelsChanged with (2, 3), and that is the only
                // event recorded.
                Assert.Equal("2,2,0,0,1", Styles(document));
                document.ExtendPrecedingPageLabelRange(1, 1);
                // The call with (1, 1) raises no PageLabelsChanged event.
                Assert.Equal(new[] { (2, 3) }, changes);
                Assert.Throws<ArgumentOutOfRangeException>(() => document.ExtendPrecedingPageLabelRange(3, 2));
                Assert.Throws<ArgumentOutOfRangeException>(() => document.ExtendPrecedingPageLabelRange(5, 5));

                // With false, the page inserted at 1 gets style 0 and does not take the style of
                // page 0.
                document.InsertPage(1, Box, false);
                Assert.Equal("2,0,2,0,0,1", Styles(document));
                // With true, the inserted page takes the style of the page before it, 2.
                document.InsertPage(1, Box, true);
                Assert.Equal("2,2,0,2,0,0,1", Styles(document));
                // Removes pages 3 and 4, which hold styles 2 and 0, leaving the list as it was
                // before the two inserts.
                document.RemovePages(3, 2);
                Assert.Equal("2,2,0,0,1", Styles(document));
                PdfArray nums = PdfReader.Open(Save(document), PdfDocumentOpenMode.Import).Internals.Catalog.Elements.GetDictionary("/PageLabels").Elements.GetArray("/Nums");
                // Even slots of /Nums hold the start pages of the ranges, and the dictionary after
                // each start page is at the following odd slot.
                Assert.Equal(new[] { 0, 2, 3, 4 }, Enumerable.Range(0, nums.Elements.Count / 2).Select(i => nums.Elements.GetInteger(2 * i)));
                Assert.Equal(2, nums.Elements.GetDictionary(5).Elements.GetInteger("/St"));
                // Slots 5 and 7 are the label dictionaries of the ranges starting at pages 2 and
                // 3.
                Assert.Equal(3, nums.Elements.GetDictionary(7).Elements.GetInteger("/St"));
            }
        }

        [Fact]
        public void RotatesPagesAndTheDocument()
        {
            using (Document document = Open(MakePdf(pdf => AddPages(pdf, 2))))
            using (var page = new Page(document, 1))
            {
                int sizeChanges = 0, rotations = 0;
                page.SizeChanged += (s, e) => sizeChanges++;
                document.RotationChanged += (s, e) => rotations++;
                // Setting the document's rotation raises RotationChanged once and changes the
                // page's size once.
                document.Rotation = 90;
                // Page.Rotate adds to the page's current rotation, so 90 on top of the document's
                // 90 gives 180.
                page.Rotate(90);
                Assert.Equal(180, page.Rotation);
                // Two size changes, from the document rotation and from Rotate, but only one
                // document rotation event.
                Assert.Equal((2, 1), (sizeChanges, rotations));
                Assert.Throws<Error>(() => page.Rotate(45));
                // Angles that are not a multiple of 90 throw and raise no RotationChanged, so the
                // count stays at 1.
                Assert.Throws<Error>(() => document.Rotation = 30);
                Assert.Equal(1, rotations);
                PdfDocument saved = PdfReader.Open(Save(document), PdfDocumentOpenMode.Import);
                Assert.Equal(new[] { 90, 180 }, saved.Pages.Cast<PdfPage>().Select(p => p.Rotate));
            }
        }

        [Fact]
        public async Task SavesOverTheOpenedFileAndMovesTheLock()
        {
            string path = MakePdf(pdf => AddPages(pdf, 2));
            using (Document document = Open(path))
            {
                var progress = new Recorder();
                int saveChanges = 0;
                document.SaveChanges += (s, e) => saveChanges++;
                // Asks for a SaveChanges notification, which fires once on the following save.
                document.RequestSaveChanges();
                document.RemovePages(0, 1);
                Assert.True(document.IsModified);
                // The document is saved over the file it was opened from.
                await document.SaveOptimizedAsync(path, CancellationToken.None, progress);
                Assert.Equal((1, 1f), (saveChanges, progress.Values.Last()));
                Assert.False(document.IsModified);
                Assert.Equal(1, PdfReader.Open(path, PdfDocumentOpenMode.Import).PageCount);
                // The open document still holds the file, so opening it for writing fails.
                Assert.Throws<IOException>(() => File.OpenWrite(path).Dispose());

                string copy = Path.Combine(Folder, "copy.pdf");
                document.InsertPage(0, Box);
                await document.SaveOptimizedAsync(copy, CancellationToken.None, null);
                // After the save to copy, the lock moves: the first file can be written again and
                // the copy cannot.
                File.OpenWrite(path).Dispose();
                Assert.Throws<IOException>(() => File.OpenWrite(copy).Dispose());
                Assert.Equal(2, PdfReader.Open(copy, PdfDocumentOpenMode.Import).PageCount);

                // A save with a token that is already cancelled throws and leaves the lock on the
                // copy.
                await Assert.ThrowsAnyAsync<OperationCanceledException>(() => document.SaveOptimizedAsync(path, new CancellationToken(true), null));
                Assert.Throws<IOException>(() => File.OpenWrite(copy).Dispose());
            }
        }

        [Fact]
        public void RestoresThePushedStateWithItsUserData()
        {
            using (Document document = Open(MakePdf(pdf => AddPages(pdf, 2))))
            using (var page = new Page(document, 1))
            using (var userData = new Dictionary())
            using (var array = new Array())
            {
                array.Append(1);
                array.Append(2.5);
                array.AppendName("N");
                array.Append(new ObjectId(3, 0));
                userData.SetNameValue("Type", "Step");
                userData.SetValue("Count", 2);
                // Setting Count again replaces the earlier value, so the dictionary holds five
                // keys, not six.
                userData.SetValue("Count", 3);
                userData.SetValue("Scale", 1.5);
                userData.SetValue("Ref", new ObjectId(1, 0));
                userData.SetValue("List", array);
                Assert.Equal((5, 4), (userData.Size, array.Size));

                StateChangeEventArgs restored = null;
                PagesRestoredEventArgs pages = null;
                int reloads = 0;
                document.StateRestored += (s, e) => restored = e;
                document.PagesRestored += (s, e) => pages = e;
                document.PagesReloaded += (s, e) => reloads++;
                Assert.False(document.CanUndo);
                document.PushState();
                page.Rotate(90);
                document.PushState(userData);
                Assert.True(document.CanUndo);
                // The two pushes take the state id to 2.
                Assert.Equal(2, document.CurrentStateId);
                document.RemovePages(0, 1);
                document.InsertPages(1, 2, Box, false);
                page.Rotate(90);
                // Restores the state pushed with userData. The page removal, the insert and the
                // second rotation are undone, and the first rotation stays.
                document.RestoreLastStableState();

                Assert.Equal(2, document.PageCount);
                Assert.Equal(90, page.Rotation);
                // The document is still modified compared with the opened file, because of the
                // first rotation, and no redo is available.
                Assert.Equal((1, true, false), (document.CurrentStateId, document.IsModified, document.CanRedo));
                Assert.True(restored.Backward);
                // The restored state carries the user data given to the second push.
                Assert.Equal(5, restored.UserData.Size);
                // PagesRestored covers pages 0 to 1, and one PagesReloaded event is raised.
                Assert.Equal((0, 1, 1), (pages.FromPage, pages.ToPage, reloads));
                Assert.Equal(842, pages.EndPageRect.Value.Height, 0);
                int resized = 0;
                page.SizeChanged += (s, e) => resized++;
                document.RestoreLastStableState();
                Assert.Equal((0, 0, false), (page.Rotation, document.CurrentStateId, document.IsModified));
                // The second restore goes back to the first push. It undoes the rotation, reports
                // page 1 and resizes that page once.
                Assert.Equal((1, 1), (pages.FromPage, resized));
                // The first push was made without user data.
                Assert.Null(restored.UserData);
                var error = Assert.Throws<Error>(() => document.RestoreLastStableState());
                // With no state left to restore, the call fails with NothingToDo.
                Assert.Equal((int)ErrorCode.NothingToDo, error.Code);

                document.PushState(true);
                // A state pushed with true cannot be undone, so CanUndo stays false.
                Assert.False(document.CanUndo);
                // A state kept before a save differs from the saved file.
                page.Rotate(90);
                Save(document);
                document.RestoreLastStableState();
                Assert.True(document.IsModified);
            }
        }

        [Fact]
        public void ObjectsKeepTheirNumbersAcrossSavesAndStates()
        {
            using (Document document = Open(MakePdf(pdf => AddPages(pdf, 4))))
            using (var image = new Dictionary())
            {
                var removed = new List<ObjectId>();
                document.PagesRemoved += (s, e) => removed.AddRange(e.Ids);
                document.RemovePages(0, 1);
                document.PushState();
                document.RemovePages(0, 1);
                // The restore brings back the page removed after the push, and removing it again
                // reports the same object id.
                document.RestoreLastStableState();
                document.RemovePages(0, 1);
                Assert.Equal(removed[1], removed[2]);
                using var page = new Page(document, 0);
                image.SetNameValue("Subtype", "Image");
                image.SetValue("Width", 1);
                image.SetValue("Height", 1);
                image.SetValue("BitsPerComponent", 8);
                image.SetNameValue("ColorSpace", "DeviceGray");
                // Adds a 1 by 1 gray image with one byte of data. The returned id is used after
                // the restore.
                ObjectId id = new Update(document).Add(image, new byte[] { 0 });
                document.PushState();
                Save(document);
                // The image, which nothing uses yet, is kept with the state.
                document.RestoreLastStableState();
                using (PageLayout layout = page.GetLayout())
                using (layout.InsertImage(new Point(0, 0), id))
                    Assert.Equal(1, layout.ZOrderCount);
            }
        }

        [Fact]
        public void RefusesPageChangesWhileModificationsAreDisabled()
        {
            using (Document document = Open(MakePdf(pdf => { AddPages(pdf, 2); Labels(pdf, (0, "/D"), (1, "/r")); })))
            using (var page = new Page(document, 0))
            {
                document.DisableModifications();
                // Insert, remove, rotate and label changes are each refused with AccessDenied
                // while modifications are disabled.
                foreach (System.Action change in new System.Action[] { () => document.InsertPage(0, Box), () => document.RemovePages(0, 1), () => page.Rotate(90), () => document.ExtendPrecedingPageLabelRange(1, 1) })
                    Assert.Equal((int)ErrorCode.AccessDenied, Assert.Throws<Error>(change).Code);
                // The refused changes leave the document unmodified.
                Assert.False(document.IsModified);
                document.EnableModifications();
                document.ExtendPrecedingPageLabelRange(1, 1);
                // Once modifications are enabled again, the same label change takes effect and
                // marks the document.
                Assert.Equal("1,0", Styles(document));
                Assert.True(document.IsModified);
            }
        }

        [Fact]
        public void ChangesOfEveryAreaMarkTheDocumentAndAreRefusedWhileDisabled()
        {
            string path = MakePdf(pdf =>
            {
                // One page with a text widget that is both its annotation and an AcroForm field,
                // and one bookmark.
                AddPages(pdf, 1);
                var field = new PdfDictionary(pdf);
                pdf.Internals.AddObject(field);
                field.Elements.SetName("/Subtype", "/Widget");
                field.Elements.SetName("/FT", "/Tx");
                field.Elements.SetString("/T", "Field");
                pdf.Pages[0].Elements["/Annots"] = new PdfArray(pdf, field.Reference);
                pdf.Internals.Catalog.Elements["/AcroForm"] = new PdfDictionary(pdf) { Elements = { ["/Fields"] = new PdfArray(pdf, field.Reference) } };
                pdf.Outlines.Add("A", pdf.Pages[0]);
            });
            using (Document document = Open(path))
            using (var page = new Page(document, 0))
            using (Form form = document.Form)
            {
                FormField field = form.AddField<TextFormField>("Field");
                Outline.Item item = document.Outline.Cast<Outline.Item>().First();
                var update = new Update(document);
                // One change each for an annotation, a form field, an outline item and an added
                // object.
                var changes = new System.Action[] { () => page.Annotations[0].BorderStyle = AnnotationBorderStyle.Dashed, () => field.IsReadOnly = true, () => item.Bold = true, () => update.Add(new Dictionary(), new byte[1]) };
                document.DisableModifications();
                foreach (System.Action change in changes)
                    Assert.Equal((int)ErrorCode.AccessDenied, Assert.Throws<Error>(change).Code);
                Assert.False(document.IsModified);
                document.EnableModifications();
                foreach (System.Action change in changes)
                {
                    // Each save clears IsModified, so the assertion after each change can only
                    // pass because of that change.
                    Save(document);
                    change();
                    Assert.True(document.IsModified);
                }
            }
        }
    }
}
