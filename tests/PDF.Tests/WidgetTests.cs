/*
 * Exercises widget annotations end to end: each test builds a two-page PDF with PdfSharp, opens it
 * through Document and Page, drives widgets with clicks, setters and scrolling, then checks the
 * widgets' own dictionaries or a saved copy read back with PdfSharp. Widgets stores the opened
 * document and page in fields so Dispose can release them after each test. Tests that hook
 * Environment events receive the host requests that clicks raise. SavedFields must run after all
 * edits, since it saves at that moment and reads the copy back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace PDF.Tests
{
    public unsafe class WidgetTests : PdfTest
    {
        private Document document;
        private Page page;

        /// <summary>
        /// Page 0: text fields Name and Long (narrow), check box Agree, radio group Choice (kids A, B, A), push
        /// button Go, list boxes List and Multi (multi-select), combo box Combo, a widget of no field; page 1: a text
        /// field. Gives the widgets of the page opened.
        /// </summary>
        private List<WidgetAnnotation> Widgets(int index = 0)
        {
            // Widget order on page 0 is fixed by MakeWidgets: 0 Name, 1 Long, 2 Agree, 3 to 5 the
            // Choice kids (A, B, A), 6 Go, 7 List, 8 Multi, 9 Combo, 10 the widget of no field;
            // the tests index into this order.
            document = Open(MakeWidgets());
            page = new Page(document, index);
            return page.Annotations.Cast<WidgetAnnotation>().ToList();
        }

        public override void Dispose()
        {
            // The page goes first because it was made from the document; both may be null when a
            // test never opened one.
            page?.Dispose();
            document?.Dispose();
            base.Dispose();
        }

        private string MakeWidgets() => MakePdf(pdf =>
        {
            AddPages(pdf, 2);
            // Converts a loose value into a PDF object: strings starting with "/" become names,
            // other strings become strings, and object arrays become arrays whose elements are
            // converted recursively.
            PdfItem Item(object v) => v switch
            {
                PdfItem item => item,
                string s when s.StartsWith("/") => new PdfName(s),
                string s => new PdfString(s),
                int n => new PdfInteger(n),
                _ => new PdfArray(pdf, ((object[])v).Select(Item).ToArray()),
            };
            // Takes alternating keys and values; a key given twice keeps its later value, which
            // lets Widget's caller override a default such as /Rect.
            PdfDictionary D(params object[] entries)
            {
                var d = new PdfDictionary(pdf);
                for (int i = 0; i < entries.Length; i += 2)
                    d.Elements[(string)entries[i]] = Item(entries[i + 1]);
                return d;
            }
            var fields = new PdfArray(pdf);
            // The form's default appearance has font size 0, and /DR supplies the Helv font that
            // every field's /DA names.
            pdf.Internals.Catalog.Elements["/AcroForm"] = D("/Fields", fields, "/DA", "/Helv 0 Tf 0 g",
                "/DR", D("/Font", D("/Helv", D("/BaseFont", "/Helvetica"))));
            var choice = D("/FT", "/Btn", "/T", "Choice", "/Ff", 32768, "/Kids", new PdfArray(pdf));
            // The radio parent is registered as an object first so its Reference exists when its
            // kids point back to it through /Parent.
            pdf.Internals.AddObject(choice);
            fields.Elements.Add(choice.Reference);
            void Widget(int page, PdfDictionary parent, int top, params object[] entries)
            {
                // The default /Rect is 100 wide and 40 tall ending at top, e.g. top 700 gives [10
                // 660 110 700]; entries come after it, so a /Rect among them replaces it.
                var w = D(new object[] { "/Type", "/Annot", "/Subtype", "/Widget", "/Rect", new object[] { 10, top - 40, 110, top } }.Concat(entries).ToArray());
                pdf.Internals.AddObject(w);
                // The first widget on a page creates its /Annots array; later ones append to it.
                var annots = pdf.Pages[page].Elements["/Annots"] ??= new PdfArray(pdf);
                ((PdfArray)annots).Elements.Add(w.Reference);
                if (parent != null)
                    w.Elements["/Parent"] = parent.Reference;
                (parent?.Elements.GetArray("/Kids") ?? (w.Elements.ContainsKey("/T") ? fields : new PdfArray(pdf))).Elements.Add(w.Reference);
            }
            // Appearance states for a button: the given on state and /Off, each with an empty
            // stream dictionary.
            PdfDictionary States(string on) => D("/N", D(on, D(), "/Off", D()));
            Widget(0, null, 700, "/FT", "/Tx", "/T", "Name", "/V", "Hi", "/DA", "/Helv 10 Tf 0 g", "/Border", new object[] { 0, 0, 3 });
            // Long's /Rect override makes it only 50 wide and 20 tall, narrower than its value.
            Widget(0, null, 600, "/FT", "/Tx", "/T", "Long", "/V", "Hello wide world", "/DA", "/Helv 10 Tf 0 g", "/Rect", new object[] { 10, 580, 60, 600 });
            Widget(0, null, 500, "/FT", "/Btn", "/T", "Agree", "/AP", States("/Yes"), "/AS", "/Off");
            foreach (string on in new[] { "/A", "/B", "/A" })
                Widget(0, choice, 400, "/AP", States(on), "/AS", "/Off");
            // Go's /Ff and the click action make it the push button; its URI action is what the
            // first test captures.
            Widget(0, null, 300, "/FT", "/Btn", "/T", "Go", "/Ff", 65536, "/A", D("/S", "/URI", "/URI", "http://example.com/"));
            Widget(0, null, 200, "/FT", "/Ch", "/T", "List", "/DA", "/Helv 10 Tf 0 g", "/Opt", "abcdefghij".Select(c => (object)c.ToString()).ToArray());
            Widget(0, null, 150, "/FT", "/Ch", "/T", "Multi", "/Ff", 2097152, "/Opt", new object[] { "a", "b", "c", "d" });
            Widget(0, null, 100, "/FT", "/Ch", "/T", "Combo", "/Ff", 131072, "/Opt", new object[] { new object[] { "x", "X" }, "y" },
                "/BS", D("/W", 2), "/MK", D("/R", 90));
            Widget(0, null, 50);
            Widget(1, null, 700, "/FT", "/Tx", "/T", "Other");
        });

        /// <summary>
        /// Gives the PdfSharp dictionary behind an annotation, so tests read the live /AS and
        /// /Parent rather than a saved copy.
        /// </summary>
        private static PdfDictionary Native(Annotation annotation) => Module1.StateOf<PdfDictionary>(annotation.PdfAnnotation());

        private Func<string, PdfDictionary> SavedFields(Document document)
        {
            string path = Path.Combine(Folder, "saved.pdf");
            // Saving first makes the copy reflect every edit so far; later edits are not seen by
            // the returned lookup.
            document.SaveOptimizedAsync(path, System.Threading.CancellationToken.None, null).GetAwaiter().GetResult();
            PdfArray fields = PdfReader.Open(path, PdfDocumentOpenMode.Import).Internals.Catalog.Elements.GetDictionary("/AcroForm").Elements.GetArray("/Fields");
            // Finds a top-level field by /T; Single throws when no field or more than one has that
            // name.
            return name => Enumerable.Range(0, fields.Elements.Count).Select(fields.Elements.GetDictionary).Single(f => f.Elements.GetString("/T") == name);
        }

        /// <summary>
        /// Lists the /AS of each kid in /Kids order, e.g. "/Off /B /Off" when only the middle radio
        /// is on.
        /// </summary>
        private static string States(PdfDictionary field) => string.Join(" ", field.Elements.GetArray("/Kids").Elements.Select(k => ((PdfSharp.Pdf.Advanced.PdfReference)k).Value).Cast<PdfDictionary>().Select(k => k.Elements.GetName("/AS")));

        /// <summary>
        /// Passes only when the call throws Error carrying the InvalidArgument code.
        /// </summary>
        private static void Invalid(System.Action call) => Assert.Equal((int)ErrorCode.InvalidArgument, Assert.Throws<Error>(call).Code);

        [Fact]
        public void KindsClicksAndBindingsAreSaved()
        {
            var w = Widgets();
            // Agree is the check box and Choice's kids are radios; Go's button flags and Name's
            // text type rule out either kind.
            Assert.True(w[2].IsCheckBoxWidget && w[4].IsRadioButtonWidget && !w[2].IsRadioButtonWidget && !w[6].IsCheckBoxWidget && !w[0].IsCheckBoxWidget);
            Action uri = null;
            // A push button click runs its action through this hook, which hands the action back
            // to the test.
            Environment.Exec = (s, e) => uri = e.Action;
            w[2].Click();
            // A check box click turns on its one non-Off state; a button has no text, so its
            // content length is 0.
            Assert.Equal(("/Yes", 0), (Native(w[2]).Elements.GetName("/AS"), w[2].ContentLength));
            // The second click turns Agree off again, which the saved /V and /AS of /Off confirm.
            w[2].Click();
            w[4].Click();
            // Clicking kid B turns B on and both A kids off.
            Assert.Equal("/Off /B /Off", States(Native(w[4]).Elements.GetDictionary("/Parent")));
            w[6].Click();
            Assert.IsType<ActionURI>(uri);
            w[10].Action = uri;
            using (Form form = document.Form)
            {
                // Binding the no-field widget to Choice makes it Choice's fourth kid, carrying the
                // URI action copied from Go.
                w[10].Field = form.AddField<ButtonFormField>("Choice");
                // A widget merged with its field cannot be bound to itself.
                Invalid(() => w[0].Field = form.AddField<TextFormField>("Name"));
            }
            // IsChecked is rejected for a text field.
            Invalid(() => w[0].IsChecked = true);
            // Radios in unison turn on together with the same on state.
            w[3].IsRadiosInUnison = true;
            // With unison on, clicking the first A kid turns on both A kids, and the saved /V
            // becomes /A.
            w[3].Click();

            var saved = SavedFields(document);
            Assert.Equal(("/Off", "/Off"), (saved("Agree").Elements.GetName("/V"), saved("Agree").Elements.GetName("/AS")));
            Assert.Equal(("/A", "/A /Off /A /Off"), (saved("Choice").Elements.GetName("/V"), States(saved("Choice"))));
            // Index 3 is the widget bound at the start, so its action survived the save.
            Assert.Equal("/URI", saved("Choice").Elements.GetArray("/Kids").Elements.GetDictionary(3).Elements.GetDictionary("/A").Elements.GetName("/S"));
        }

        [Fact]
        public void ARadioButtonTurnsOffUnlessNoToggleToOff()
        {
            var w = Widgets();
            PdfDictionary choice = Native(w[4]).Elements.GetDictionary("/Parent");
            w[4].Click();
            w[4].Click();
            // A second click on the on radio turns the whole group off, leaving /V as /Off.
            Assert.Equal(("/Off", "/Off /Off /Off"), (choice.Elements.GetName("/V"), States(choice)));
            using (Form form = document.Form)
                ((ButtonFormField)form.AddField<ButtonFormField>("Choice")).IsNoToggleToOff = true;
            // With IsNoToggleToOff set, the second click on B keeps B on instead of clearing the
            // group.
            w[4].Click();
            w[4].Click();
            Assert.Equal(("/B", "/Off /B /Off"), (choice.Elements.GetName("/V"), States(choice)));
        }

        [Fact]
        public void AClickWithoutFormFillRightsRaisesCannotSaveWritable()
        {
            PdfDocument pdf = PdfReader.Open(MakeWidgets(), PdfDocumentOpenMode.Modify);
            pdf.SecuritySettings.OwnerPassword = "owner";
            // Clearing both rights under an owner password locks form filling in the saved copy.
            pdf.SecuritySettings.PermitFormsFill = pdf.SecuritySettings.PermitAnnotations = false;
            pdf.Save(Path.Combine(Folder, "locked.pdf"));
            document = Open(Path.Combine(Folder, "locked.pdf"));
            page = new Page(document, 0);
            int raised = 0;
            Environment.CannotSaveWritable = (s, e) => raised++;
            // The click is refused with AccessDenied, and the handler runs exactly once before the
            // throw.
            Assert.Equal((int)ErrorCode.AccessDenied, Assert.Throws<Error>(() => ((WidgetAnnotation)page.Annotations[2]).Click()).Code);
            Assert.Equal(1, raised);
        }

        [Fact]
        public void ACheckBoxTurnsItsWidgetsOfTheSameStateOnTogether()
        {
            var w = Widgets();
            using (Form form = document.Form)
                w[10].Field = form.AddField<ButtonFormField>("Agree");
            w[2].Click();
            // A click on either widget sets every widget of the field to the same state.
            Assert.Equal(("/Yes", "/Yes"), (Native(w[2]).Elements.GetName("/AS"), Native(w[10]).Elements.GetName("/AS")));
            w[10].Click();
            Assert.Equal(("/Off", "/Off"), (Native(w[2]).Elements.GetName("/AS"), Native(w[10]).Elements.GetName("/AS")));
        }

        [Fact]
        public void ClickingATextFieldAsksTheHostToEditIt()
        {
            var widget = Widgets(1)[0];
            EditWidgetEventArgs edit = null;
            Environment.EditWidget = (s, e) => edit = e;
            widget.Click();
            // The host request names page 1 and the widget's own object number.
            Assert.Equal((1, (uint)Native(widget).Reference.ObjectNumber), (edit.Page, edit.WidgetId.Object));
        }

        [Fact]
        public void AttributesReachTheField()
        {
            var w = Widgets();
            // Password is set then cleared, so its bit is missing from the saved /Ff; the six
            // flags still true each add one bit.
            w[0].IsRequired = w[0].FieldReadOnly = w[0].Password = w[0].Multiline = w[0].DoNotScroll = w[0].RichText = w[0].Comb = true;
            w[0].Password = false;
            w[0].MaxLength = 5;
            w[0].TextAlignment = 2;
            using (var style = new RichTextStyle { FontSize = 14 })
                w[0].SetDefaultStyle(style);
            using (RichTextStyle style = w[0].GetDefaultStyle())
                w[7].SetDefaultStyle(style);
            w[0].SetBorderColor(new Rgb(255, 0, 0));
            w[0].SetBackgroundColor(new Rgb(0, 0, 255));
            // Clearing the border color removes /BC, while the blue background stays, with 255
            // saved as 1.0 in /BG.
            w[0].ClearBorderColor();
            Assert.Equal(2, w[0].TextAlignment);

            var saved = SavedFields(document);
            PdfDictionary name = saved("Name");
            Assert.Equal(1 | 2 | 4096 | 8388608 | 33554432 | 16777216, name.Elements.GetInteger("/Ff"));
            Assert.Equal((5, 2, "/Helv 14 Tf 0 g"), (name.Elements.GetInteger("/MaxLen"), name.Elements.GetInteger("/Q"), name.Elements.GetString("/DA")));
            Assert.Equal(("/Helv 14 Tf 0 g", 2), (saved("List").Elements.GetString("/DA"), saved("List").Elements.GetInteger("/Q")));
            PdfDictionary mk = name.Elements.GetDictionary("/MK");
            Assert.Equal((false, 1.0), (mk.Elements.ContainsKey("/BC"), mk.Elements.GetArray("/BG").Elements.GetReal(2)));
        }

        [Fact]
        public void StyleValuesReachDsAndComeBack()
        {
            var w = Widgets();
            using (Form form = document.Form)
            using (var style = new RichTextStyle { FontStyle = FontStyle.Italic, LetterSpacing = 1.5, MarginLeft = 3 })
                form.AddField<TextFormField>("Name").DefaultStyle = style;
            using (RichTextStyle style = w[0].GetDefaultStyle())
                w[7].SetDefaultStyle(style);
            // What /DS holds that a style does not set stays.
            using (var style = new RichTextStyle { MarginLeft = 5 })
                w[0].SetDefaultStyle(style);

            var saved = SavedFields(document);
            Assert.Equal("font-style:italic;letter-spacing:1.5pt;margin-left:5pt", saved("Name").Elements.GetString("/DS"));
            Assert.Equal("font-style:italic;letter-spacing:1.5pt;margin-left:3pt", saved("List").Elements.GetString("/DS"));
        }

        [Fact]
        public void TextBoxesMeasureWrapAndScrollTheirValue()
        {
            var w = Widgets();
            // ContentLength counts characters: "Hi" has 2 and "Hello wide world" has 16.
            Assert.Equal((2, 16), (w[0].ContentLength, w[1].ContentLength));
            Assert.True(w[1].TextBoxContentWidth > 46 && w[1].TextBoxContentWidth > 3 * w[0].TextBoxContentWidth);
            double line = w[1].TextBoxContentHeight;
            Assert.Equal(line, w[0].TextBoxContentHeight);
            // /Border [0 0 3] gives 3, no border entry gives 1, /BS /W 2 gives 2; Combo's /MK /R
            // of 90 sets its rotation.
            Assert.Equal((3.0, 1.0, 2.0, 0, 90), (page.TextBoxBorderWidth(w[0]), page.TextBoxBorderWidth(w[1]), page.TextBoxBorderWidth(w[9]), page.WidgetContentRotation(w[0]), page.WidgetContentRotation(w[9])));

            // A single line scrolls sideways to the caret, within its content.
            var scroll = NativeDocument.Of(Native(w[1]).Owner).TextScroll;
            w[1].ScrollToMakeCaretVisible(16, false);
            // With the caret at the end, X scrolls by content width minus 46, which brings the
            // text's end into a 46-point view.
            Assert.Equal(w[1].TextBoxContentWidth - 46, scroll[Native(w[1])].X, 6);
            page.TextBoxScrollTo(w[1], -5, 9);
            // Out-of-range targets are clamped: negative X goes to 0, and a single line cannot
            // scroll down.
            Assert.Equal((0.0, 0.0), scroll[Native(w[1])]);
            // Caret 17 is past the 16 characters.
            Invalid(() => w[1].ScrollToMakeCaretVisible(17, false));

            // A multiline field wraps at spaces to its width; a caret where a line wraps may keep to the earlier line.
            w[1].Multiline = true;
            Assert.True(w[1].TextBoxContentWidth < 46);
            // Wrapped at spaces into three lines, e.g. "Hello", "wide", "world", the height is
            // three line heights.
            Assert.Equal(3 * line, w[1].TextBoxContentHeight, 6);
            w[1].ScrollToMakeCaretVisible(11, true);
            // Caret 11 sits where "world" wraps; keeping to the earlier line puts its bottom at
            // two lines, so Y is 2 lines minus the 16-point view height.
            Assert.Equal(2 * line - 16, scroll[Native(w[1])].Y, 6);
            w[1].ScrollToMakeCaretVisible(11, false);
            Assert.Equal(3 * line - 16, scroll[Native(w[1])].Y, 6);
            w[1].DoNotScroll = true;
            page.TextBoxScrollTo(w[1], 0, 0);
            // With DoNotScroll set, the scroll request is ignored and Y keeps its earlier value.
            Assert.Equal(3 * line - 16, scroll[Native(w[1])].Y, 6);
        }

        [Fact]
        public void ListSelectionIsSingleUnlessMultiSelect()
        {
            var w = Widgets();
            // Counts follow /Opt: ten letters, four letters, and two entries for Combo, one of
            // them an export/display pair.
            Assert.Equal((10, 4, 2), (w[7].OptionsCount, w[8].OptionsCount, w[9].OptionsCount));
            foreach (var list in new[] { w[7], w[8] })
            {
                list.SelectOption(1);
                list.SelectOption(2);
                list.SelectOption(3);
                // Single-select List ends with only option 3 selected; Multi keeps 1 and 3 because
                // each select adds to the set.
                list.DeselectOption(2);
            }
            w[9].SelectOption(0);
            Assert.Equal((false, true, true), (w[7].IsOptionSelected(1), w[7].IsOptionSelected(3), w[8].IsOptionSelected(1)));
            // Index 10 is one past List's last option.
            Invalid(() => w[7].SelectOption(10));

            var saved = SavedFields(document);
            Assert.Equal(("d", 3), (saved("List").Elements.GetString("/V"), saved("List").Elements.GetArray("/I").Elements.GetInteger(0)));
            Assert.Equal(("b d", "1 3"), (string.Join(" ", saved("Multi").Elements.GetArray("/V").Elements.Cast<PdfString>().Select(v => v.Value)),
                string.Join(" ", saved("Multi").Elements.GetArray("/I").Elements)));
            // Combo's first option is the pair ["x", "X"], so its saved value is the export value
            // "x".
            Assert.Equal("x", saved("Combo").Elements.GetString("/V"));
        }

        [Fact]
        public void ListsShowTheOptionsThatFitAndComboBoxesOpenOnClick()
        {
            var w = Widgets();
            // List's 40-point height shows three options, 0 to 2.
            Assert.Equal((0, 2), (w[7].TopOption, w[7].BottomOption));
            w[7].ScrollToMakeOptionVisible(5);
            // Scrolling is minimal: option 5 becomes the bottom row, so the top moves to 3.
            Assert.Equal((3, 5), (w[7].TopOption, w[7].BottomOption));
            w[7].HighlightedOption = 1;
            // Highlighting option 1, above the view, scrolls the list up so option 1 is the top
            // row.
            Assert.Equal(1, w[7].TopOption);
            page.ListBoxScrollTo(w[7], 0, 1000);
            // A large scroll is clamped so the last three options, 7 to 9, fill the view.
            Assert.Equal((7, 9), (w[7].TopOption, w[7].BottomOption));

            Assert.False(w[9].Expanded);
            w[9].Click();
            w[7].Click();
            // Clicking a combo box expands it; clicking a list box neither expands the list nor
            // collapses the combo.
            Assert.True(w[9].Expanded && !w[7].Expanded);
            page.ComboBoxCollapse(w[9]);
            Assert.False(w[9].Expanded);
            // Collapsing is rejected for a widget that is not a combo box.
            Invalid(() => page.ComboBoxCollapse(w[7]));
            // The saved /TI records the top option shown, 7, from the last scroll.
            Assert.Equal(7, SavedFields(document)("List").Elements.GetInteger("/TI"));
        }
    }
}
