/*
 * Tests that name trees, optional content layers, object updates, XFA datasets and page import
 * behave as expected on small PDFs built with PdfSharp. Each test builds its file, reads the
 * object ids it needs from the saved file, opens it through `Document` and edits it through the
 * SDK. Change events are gathered into lists so their order can be asserted. When a test saves, it
 * reopens the result with PdfSharp to check what was written.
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
    public class NamesTests : PdfTest
    {
        /// <summary>
        /// Registers the dictionary as an indirect object so a `Reference` exists for it, then
        /// returns the same instance for inline use.
        /// </summary>
        private static PdfDictionary Indirect(PdfDocument pdf, PdfDictionary dictionary)
        {
            pdf.Internals.AddObject(dictionary);
            return dictionary;
        }

        /// <summary>
        /// Builds an indirect optional content group dictionary whose `/Name` is the given label.
        /// </summary>
        private static PdfDictionary Group(PdfDocument pdf, string name) => Indirect(pdf, new PdfDictionary(pdf) { Elements = { ["/Type"] = new PdfName("/OCG"), ["/Name"] = new PdfString(name) } });

        // The id of an object of a saved PDF, as the SDK reads it.
        private static ObjectId IdIn(string path, Func<PdfDocument, PdfItem> pick)
        {
            var reference = (PdfReference)pick(PdfReader.Open(path, PdfDocumentOpenMode.Import));
            return new ObjectId((uint)reference.ObjectNumber, (uint)reference.GenerationNumber);
        }

        /// <summary>
        /// Saves synchronously to a fixed name in the test folder, overwriting any earlier save.
        /// </summary>
        private string Save(Document document)
        {
            string path = Path.Combine(Folder, "saved.pdf");
            document.SaveOptimizedAsync(path, CancellationToken.None, null).GetAwaiter().GetResult();
            return path;
        }

        /// <summary>
        /// The starting tree maps "A" and "C" to inline `/Fit` destinations on page 0. The test
        /// swaps the tree object for one mapping "A" and "B" to a new destination object, and
        /// expects one event per changed name.
        /// </summary>
        [Fact]
        public void SettingTheDestsTreeRaisesItemEventsAndCommitWritesIt()
        {
            string path = MakePdf(pdf =>
            {
                AddPages(pdf, 1);
                PdfArray Fit() => new PdfArray(pdf, pdf.Pages[0].Reference, new PdfName("/Fit"));
                var pairs = new PdfArray(pdf, new PdfString("A"), Fit(), new PdfString("C"), Fit());
                var tree = Indirect(pdf, new PdfDictionary(pdf) { Elements = { ["/Names"] = pairs } });
                pdf.Internals.Catalog.Elements["/Names"] = new PdfDictionary(pdf) { Elements = { ["/Dests"] = tree.Reference } };
            });
            ObjectId treeId = IdIn(path, pdf => pdf.Internals.Catalog.Elements.GetDictionary("/Names").Elements["/Dests"]);
            ObjectId pageId = IdIn(path, pdf => pdf.Pages[0].Reference);
            using (Document document = Open(path))
            {
                NameDictionary names = document.NameDictionary;
                // Committing before the handlers are attached sets the starting state, so only
                // changes made after this point are reported.
                names.CommitModifications();
                var events = new List<string>();
                names.ItemInserted += (sender, e) => events.Add("+" + e.Category + " " + e.Name);
                names.ItemModified += (sender, e) => events.Add("~" + e.Category + " " + e.Name);
                names.ItemRemoved += (sender, e) => events.Add("-" + e.Category + " " + e.Name);

                var update = new Update(document);
                var dest = new Dictionary();
                var view = new Array();
                view.Append(pageId);
                view.AppendName("Fit");
                dest.SetValue("D", view);
                // Adding an object not yet referenced by the tree raises no name event.
                ObjectId destId = update.Add(dest, new byte[0]);
                Assert.Empty(events);

                var tree = new Dictionary();
                var pairs = new Array();
                pairs.AppendName("A");
                pairs.Append(destId);
                pairs.AppendName("B");
                pairs.Append(destId);
                tree.SetValue("Names", pairs);
                update.Set(treeId, tree, new byte[0]);
                // "A" keeps its name with a new value and is reported as modified, "B" is new, and
                // "C" is gone. The events arrive in that order.
                Assert.Equal(new[] { "~Dests A", "+Dests B", "-Dests C" }, events);
                names.CommitModifications();
                path = Save(document);
            }
            PdfArray saved = PdfReader.Open(path, PdfDocumentOpenMode.Import).Internals.Catalog.Elements.GetDictionary("/Names").Elements.GetDictionary("/Dests").Elements.GetArray("/Names");
            // Keys sit at even indexes and values at odd ones, so elements 0 and 2 are the names
            // and element 3 is B's destination reference.
            Assert.Equal(new[] { "A", "B" }, new[] { saved.Elements[0], saved.Elements[2] }.Select(key => ((PdfString)key).Value));
            Assert.Equal("/Fit", ((PdfDictionary)((PdfReference)saved.Elements[3]).Value).Elements.GetArray("/D").Elements.GetName(1));
        }

        /// <summary>
        /// Builds a two-page PDF with five groups A to E, all listed in `/OCGs`, and an empty
        /// indirect default configuration `/D`. `build` then fills in the configuration or pages.
        /// </summary>
        private string MakeLayers(Action<PdfDocument, PdfDictionary[], PdfDictionary> build)
        {
            return MakePdf(pdf =>
            {
                AddPages(pdf, 2);
                PdfDictionary[] groups = "ABCDE".Select(name => Group(pdf, name.ToString())).ToArray();
                var configuration = Indirect(pdf, new PdfDictionary(pdf));
                pdf.Internals.Catalog.Elements["/OCProperties"] = new PdfDictionary(pdf)
                {
                    Elements = { ["/OCGs"] = new PdfArray(pdf, groups.Select(group => group.Reference).ToArray()), ["/D"] = configuration.Reference }
                };
                build(pdf, groups, configuration);
            });
        }

        [Fact]
        public void LayerTreeFollowsTheOrderOfTheDefaultConfiguration()
        {
            // The order array is A, then [B, C], then ["Label", D]. An array after a group becomes
            // that group's children, and an array starting with a string becomes a labelled node.
            // E is left out of `/Order` and is expected to be appended at the root.
            string path = MakeLayers((pdf, groups, configuration) =>
            {
                configuration.Elements["/Order"] = new PdfArray(pdf, groups[0].Reference, new PdfArray(pdf, groups[1].Reference, groups[2].Reference),
                    new PdfArray(pdf, new PdfString("Label"), groups[3].Reference));
                configuration.Elements["/OFF"] = new PdfArray(pdf, groups[1].Reference);
            });
            using (Document document = Open(path))
            using (OptionalContent content = document.OptionalContent)
            {
                OptionalContent.Item root = content.Items;
                Assert.Equal(new[] { "A", "Label", "E" }, root.Select(item => item.Name));
                Assert.Equal(new[] { "B", "C" }, root.First().Select(item => item.Name));
                Assert.Equal(new[] { "D" }, root.ElementAt(1).Select(item => item.Name));
                // B is listed in `/OFF` and C is not, so the first item's children are off and on
                // in that order.
                Assert.Equal(new[] { false, true }, root.First().Select(item => item.IsTurnedOn));
                content.Close();
            }
        }

        [Fact]
        public void ResetRestoresTheDefaultVisibilityOfAChangedConfiguration()
        {
            // Page 1's `/MC0` property points at group A and page 2's at group B. This lets the
            // test see which page is told about a visibility change.
            string path = MakeLayers((pdf, groups, configuration) =>
            {
                for (int i = 0; i < 2; i++)
                    pdf.Pages[i].Elements["/Resources"] = new PdfDictionary(pdf) { Elements = { ["/Properties"] = new PdfDictionary(pdf) { Elements = { ["/MC0"] = groups[i].Reference } } } };
            });
            ObjectId configurationId = IdIn(path, pdf => pdf.Internals.Catalog.Elements.GetDictionary("/OCProperties").Elements["/D"]);
            ObjectId groupB = IdIn(path, pdf => pdf.Internals.Catalog.Elements.GetDictionary("/OCProperties").Elements.GetArray("/OCGs").Elements[1]);
            using (Document document = Open(path))
            using (var first = new Page(document, 0))
            using (var second = new Page(document, 1))
            {
                // With no `/Order`, the items follow `/OCGs`, so index 1 is group B.
                OptionalContent.Item b = document.OptionalContent.Items.ElementAt(1);
                var changes = new List<string>();
                b.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);
                document.OptionalContent.VisibilityChanged += (sender, e) => changes.Add("content");
                first.OptionalContentVisibilityChanged += (sender, e) => changes.Add("page 1");
                second.OptionalContentVisibilityChanged += (sender, e) => changes.Add("page 2");
                Assert.True(b.IsTurnedOn);

                var off = new Array();
                off.Append(groupB);
                var turnedOff = new Dictionary();
                turnedOff.SetValue("OFF", off);
                new Update(document).Set(configurationId, turnedOff, new byte[0]);
                // Replacing the configuration with `/OFF` [B] only changes B's `IsLocked` and
                // `InitialState`. The group stays on until `Reset` applies the new defaults.
                Assert.Equal(new[] { "IsLocked", "InitialState" }, changes);
                Assert.True(b.IsTurnedOn);

                changes.Clear();
                document.OptionalContent.Reset();
                Assert.False(b.IsTurnedOn);
                // Only page 2 uses B, so page 1 gets no event. The page event comes before the
                // item's `IsTurnedOn` change and the document-level event.
                Assert.Equal(new[] { "page 2", "IsTurnedOn", "content" }, changes);
            }
        }

        [Fact]
        public void UpdateAddsAndReplacesStreamObjects()
        {
            string path = MakePdf(pdf =>
            {
                AddPages(pdf, 1);
                pdf.Internals.Catalog.Elements["/Test"] = Indirect(pdf, new PdfDictionary(pdf)).Reference;
            });
            ObjectId testId = IdIn(path, pdf => pdf.Internals.Catalog.Elements["/Test"]);
            byte[] data = Encoding.ASCII.GetBytes("stream data, stream data, stream data");
            using (Document document = Open(path))
            {
                var update = new Update(document);
                var added = new Dictionary();
                added.SetNameValue("Type", "Added");
                ObjectId addedId = update.Add(added, data);

                var replaced = new Dictionary();
                replaced.SetValue("Child", addedId);
                replaced.SetValue("Count", 2);
                // `Set` returns the id it replaced, and the stream may also be given as a
                // `Stream`. An id with no object behind it fails with `NoObject`.
                Assert.Equal(testId, update.Set(testId, replaced, new MemoryStream(new byte[] { 1, 2, 3 })));
                Assert.Equal((int)ErrorCode.NoObject, Assert.Throws<Error>(() => update.Set(new ObjectId(9999, 0), replaced, data)).Code);
                path = Save(document);
            }
            PdfDictionary test = PdfReader.Open(path, PdfDocumentOpenMode.Import).Internals.Catalog.Elements.GetDictionary("/Test");
            Assert.Equal(2, test.Elements.GetInteger("/Count"));
            Assert.Equal(new byte[] { 1, 2, 3 }, test.Stream.UnfilteredValue);
            PdfDictionary child = test.Elements.GetDictionary("/Child");
            Assert.Equal("/Added", child.Elements.GetName("/Type"));
            // The added stream is written with `/FlateDecode` and decodes back to the original
            // bytes.
            Assert.Equal("/FlateDecode", child.Elements.GetName("/Filter"));
            Assert.Equal(data, child.Stream.UnfilteredValue);
        }

        [Fact]
        public void XfaDatasetsExportAndImport()
        {
            // The datasets XML is stored as a zipped stream under the "datasets" key of the `/XFA`
            // array. Export must therefore decompress it, giving back the exact text written.
            string path = MakePdf(pdf =>
            {
                AddPages(pdf, 1);
                var datasets = Indirect(pdf, new PdfDictionary(pdf));
                datasets.CreateStream(Encoding.UTF8.GetBytes("<xfa:datasets><data>1</data></xfa:datasets>"));
                datasets.Stream.Zip();
                var xfa = new PdfArray(pdf, new PdfString("datasets"), datasets.Reference);
                pdf.Internals.Catalog.Elements["/AcroForm"] = new PdfDictionary(pdf) { Elements = { ["/XFA"] = xfa } };
            });
            string exported = Path.Combine(Folder, "datasets.xml"), imported = Path.Combine(Folder, "new.xml");
            using (Document document = Open(path))
            {
                Utils.ExportXfaDataset(document, exported);
                Assert.Equal("<xfa:datasets><data>1</data></xfa:datasets>", File.ReadAllText(exported));
                File.WriteAllText(imported, "<xfa:datasets><data>2</data></xfa:datasets>");
                Utils.ImportXfaDataset(document, imported);
                Utils.ExportXfaDataset(document, exported);
                Assert.Equal("<xfa:datasets><data>2</data></xfa:datasets>", File.ReadAllText(exported));
                // The `/XFA` array has no config entry, so importing a config fails with
                // `NoObject`.
                Assert.Equal((int)ErrorCode.NoObject, Assert.Throws<Error>(() => Utils.ImportXfaConfig(document, imported)).Code);
            }
        }

        [Fact]
        public void PageImporterCopiesPagesIntoTheDestination()
        {
            // The source pages have rotations 0, 90 and 180. The destination has two pages whose
            // label ranges start at page 0 with `/D` and at page 1 with `/r`.
            string source = MakePdf(pdf =>
            {
                AddPages(pdf, 3);
                for (int i = 0; i < 3; i++)
                    pdf.Pages[i].Rotate = 90 * i;
            }, "source.pdf");
            string destination = MakePdf(pdf => { AddPages(pdf, 2); PagesTests.Labels(pdf, (0, "/D"), (1, "/r")); }, "destination.pdf");
            using (Document from = Open(source))
            using (Document to = Open(destination))
            using (var importer = new PageImporter(from, to))
            {
                var inserted = new List<int>();
                to.PagesInserted += (sender, e) => inserted.AddRange(new[] { e.FromPage, e.ToPage });
                to.PageLabelsChanged += (sender, e) => inserted.Add(-1);
                using (var page = new Page(from, 2))
                    page.Rotate(90);
                // Copies source pages 1 and 2 into the destination at index 1, ahead of the second
                // destination page. The saved rotations are therefore 0, 90, 270, 0.
                importer.Import(1, 2, 1);
                Assert.Throws<Error>(() => importer.Import(2, 2, 0));
                to.DisableModifications();
                // While destination modifications are disabled, an import is refused with
                // `AccessDenied`.
                Assert.Equal((int)ErrorCode.AccessDenied, Assert.Throws<Error>(() => importer.Import(0, 1, 0)).Code);
                to.EnableModifications();
                importer.Commit();
                // Nothing is reported until `Commit`. Then the label change (-1) comes first,
                // followed by one insertion event spanning destination pages 1 to 2.
                Assert.Equal(new[] { -1, 1, 2 }, inserted);
                Assert.Equal(4, to.PageCount);
                // The imported pages join the label range before them.
                Assert.Equal(new[] { 1, 1, 1, 3 }, Enumerable.Range(0, 4).Select(i => (int)to.GetPageLabelStyle(i)));
                destination = Save(to);
            }
            PdfDocument saved = PdfReader.Open(destination, PdfDocumentOpenMode.Import);
            Assert.Equal(new[] { 0, 90, 270, 0 }, saved.Pages.Cast<PdfPage>().Select(page => page.Rotate));
        }

        [Fact]
        public void ParsesTheUriFragmentAsPageNumber()
        {
            // The number after `#` is read as the page number, and a URI with no fragment gives 0.
            Assert.Equal(12, Utils.ParseIntFromUriFragment(new Uri("file:///doc.pdf#12")));
            Assert.Equal(0, Utils.ParseIntFromUriFragment(new Uri("file:///doc.pdf")));
        }
    }
}
