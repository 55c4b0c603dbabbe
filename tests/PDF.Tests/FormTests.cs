/*
 * Tests the form API of a native Document on PDFs built with PDFsharp. MakeForm writes a one-page
 * file whose catalog holds a direct /AcroForm with the default appearance "/Helv 0 Tf 0 g", plus
 * any fields a callback adds through AddField. Each test opens it, works through Form and its
 * fields, then saves and reopens the result to check /Fields, /Ff, /DA, /Q and /V. Fields and
 * Field read the saved field array by position, so expected entries follow the order in which
 * fields were added. Form.AddField both creates fields and returns existing ones by full name, and
 * several tests use it for lookup.
 */
using System;
using System.IO;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace PDF.Tests
{
    public class FormTests : PdfTest
    {
        /// <summary>
        /// A one-page PDF with a form (/DA "/Helv 0 Tf 0 g") whose fields <paramref name="build"/> adds.
        /// </summary>
        private string MakeForm(Action<PdfDocument, PdfArray> build = null)
        {
            return MakePdf(pdf =>
            {
                AddPages(pdf, 1);
                // The form stays a direct dictionary of the catalog, not an indirect object.
                var form = new PdfDictionary(pdf);
                var fields = new PdfArray(pdf);
                form.Elements["/Fields"] = fields;
                form.Elements.SetString("/DA", "/Helv 0 Tf 0 g");
                pdf.Internals.Catalog.Elements["/AcroForm"] = form;
                // build runs once /Fields is in place, so it can append to the array it receives.
                build?.Invoke(pdf, fields);
            });
        }

        /// <summary>
        /// Creates an indirect field named by /T, adding /FT and /Ff only when given, so a kid made
        /// with a null type and zero flags takes both from its parent. It appends the field's
        /// reference to siblings; callers set /Parent themselves.
        /// </summary>
        private static PdfDictionary AddField(PdfDocument pdf, PdfArray siblings, string name, string type, int flags)
        {
            var field = new PdfDictionary(pdf);
            pdf.Internals.AddObject(field);
            field.Elements.SetString("/T", name);
            if (type != null)
                field.Elements.SetName("/FT", type);
            if (flags != 0)
                field.Elements.SetInteger("/Ff", flags);
            siblings.Elements.Add(field.Reference);
            return field;
        }

        /// <summary>
        /// Saves the document's PDF and reads it back with PDFsharp.
        /// </summary>
        private PdfDocument Saved(Document document)
        {
            // Each call overwrites saved.pdf in Folder, so the latest state is what gets read.
            string path = Path.Combine(Folder, "saved.pdf");
            document.SaveOptimizedAsync(path, System.Threading.CancellationToken.None, null).GetAwaiter().GetResult();
            return PdfReader.Open(path, PdfDocumentOpenMode.Modify);
        }

        private static PdfArray Fields(PdfDocument pdf) => pdf.Internals.Catalog.Elements.GetDictionary("/AcroForm").Elements.GetArray("/Fields");

        private static PdfDictionary Field(PdfArray fields, int index) => fields.Elements.GetDictionary(index);

        [Fact]
        public void FormIsNullWithoutAcroForm()
        {
            // A file with pages but no /AcroForm gives a null Form.
            using (Document document = Open(MakePdf(pdf => AddPages(pdf, 1))))
                Assert.Null(document.Form);
        }

        [Fact]
        public void AddsFieldsOfEachKindAndSavesThem()
        {
            using (Document document = Open(MakeForm()))
            using (Form form = document.Form)
            {
                // A form whose /Fields is empty counts as empty.
                Assert.True(form.IsEmpty);
                // The form (a direct dictionary of the catalog) follows a restored state.
                document.PushState();
                document.RestoreLastStableState();
                // Fields added without a name get generated ones; the saved check shows Field1 and
                // Field2 for the button and the choice field.
                Assert.IsType<TextFormField>(form.AddField<TextFormField>("Name"));
                Assert.IsType<ButtonFormField>(form.AddField<ButtonFormField>());
                Assert.IsType<ChoiceFormField>(form.AddField<ChoiceFormField>());
                Assert.IsType<SignatureFormField>(form.AddField<SignatureFormField>("Sign"));
                Assert.False(form.IsEmpty);
                // The base FormField type is not a kind that can be added.
                Assert.Equal((int)ErrorCode.InvalidArgument, Assert.Throws<Error>(() => form.AddField<FormField>("Other")).Code);
                // A name the form has gives its field, but only as a field of its kind.
                Assert.IsType<TextFormField>(form.AddField<TextFormField>("Name"));
                Assert.Equal((int)ErrorCode.InvalidArgument, Assert.Throws<Error>(() => form.AddField<ChoiceFormField>("Name")).Code);

                PdfArray fields = Fields(Saved(document));
                // Only four fields are saved, because the second call with "Name" returned the
                // existing text field.
                Assert.Equal(4, fields.Elements.Count);
                string[] expected = { "/Tx Name", "/Btn Field1", "/Ch Field2", "/Sig Sign" };
                for (int i = 0; i < 4; i++)
                    Assert.Equal(expected[i], Field(fields, i).Elements.GetName("/FT") + " " + Field(fields, i).Elements.GetString("/T"));
            }
        }

        [Fact]
        public void FlagsRoundTripThroughFf()
        {
            using (Document document = Open(MakeForm()))
            using (Form form = document.Form)
            {
                var text = (TextFormField)form.AddField<TextFormField>("Text");
                // The chained assignment sets all six flags; IsRichText and clearing IsPassword
                // follow.
                text.IsReadOnly = text.IsRequired = text.IsMultiline = text.IsPassword = text.IsComb = text.DoNotScroll = true;
                text.IsRichText = true;
                text.IsPassword = false;
                text.MaxLength = 8;
                Assert.True(text.IsReadOnly && text.IsRequired && text.IsMultiline && text.IsComb && text.DoNotScroll && text.IsRichText);
                Assert.False(text.IsPassword);
                Assert.Equal(8, text.MaxLength);

                var button = (ButtonFormField)form.AddField<ButtonFormField>("Button");
                button.IsRadioButton = button.IsNoToggleToOff = button.IsPushButton = true;
                button.IsPushButton = false;
                button.IsRadiosInUnison = true;
                Assert.True(button.IsRadioButton && button.IsNoToggleToOff && button.IsRadiosInUnison);
                // IsReadOnly stays false on the button, since no read-only bit was set on it.
                Assert.False(button.IsPushButton || button.IsReadOnly);

                // Button bits: no-toggle-to-off 16384, radio 32768 and radios in unison 33554432.
                // Push button 65536 was cleared.
                PdfArray fields = Fields(Saved(document));
                // Text bits: read-only 1, required 2, multiline 4096, do-not-scroll 8388608, comb
                // 16777216 and rich text 33554432. The cleared password bit 8192 is absent.
                Assert.Equal(1 | 2 | 4096 | 8388608 | 16777216 | 33554432, Field(fields, 0).Elements.GetInteger("/Ff"));
                Assert.Equal(8, Field(fields, 0).Elements.GetInteger("/MaxLen"));
                // Rich text (text fields) and radios in unison (buttons) are one bit, 26.
                Assert.Equal(16384 | 32768 | 33554432, Field(fields, 1).Elements.GetInteger("/Ff"));
            }
        }

        [Fact]
        public void ChoiceFlagsAreReadFromTheFieldOrItsParent()
        {
            string path = MakeForm((pdf, fields) =>
            {
                // Edit has only the edit bit 262144. Group has combo 131072, edit 262144,
                // multi-select 2097152 and commit-on-selection-change 67108864.
                AddField(pdf, fields, "Edit", "/Ch", 262144);
                var group = AddField(pdf, fields, "Group", "/Ch", 131072 | 262144 | 2097152 | 67108864);
                var kids = new PdfArray(pdf);
                group.Elements["/Kids"] = kids;
                // The kid has no /FT or /Ff of its own, so its type and flags come from Group
                // through /Parent.
                AddField(pdf, kids, "List", null, 0).Elements["/Parent"] = group.Reference;
            });
            using (Document document = Open(path))
            using (Form form = document.Form)
            {
                // IsEditable needs the combo bit as well as the edit bit.
                var edit = (ChoiceFormField)form.AddField<ChoiceFormField>("Edit");
                Assert.False(edit.IsEditable || edit.IsCombo || edit.IsMultiSelect || edit.CommitOnSelectionChange);
                // The kid is found by its full name, the parent's and its own joined by a dot.
                var list = (ChoiceFormField)form.AddField<ChoiceFormField>("Group.List");
                Assert.True(list.IsCombo && list.IsEditable && list.IsMultiSelect && list.CommitOnSelectionChange);
            }
        }

        [Fact]
        public void LockFieldsMakesEveryFieldReadOnly()
        {
            string path = MakeForm((pdf, fields) =>
            {
                var parent = AddField(pdf, fields, "Parent", "/Tx", 0);
                var kids = new PdfArray(pdf);
                parent.Elements["/Kids"] = kids;
                // The kid starts with flag 2, required.
                AddField(pdf, kids, "Kid", null, 2).Elements["/Parent"] = parent.Reference;
            });
            using (Document document = Open(path))
            using (Form form = document.Form)
            {
                // LockFields sets the read-only bit on parent and kid alike and keeps their other
                // bits: the parent's absent /Ff becomes 1 and the kid's 2 becomes 3.
                form.LockFields();
                Assert.True(form.AddField<TextFormField>("Parent.Kid").IsReadOnly);
                PdfArray fields = Fields(Saved(document));
                Assert.Equal(1, Field(fields, 0).Elements.GetInteger("/Ff"));
                Assert.Equal(3, Field(fields, 0).Elements.GetArray("/Kids").Elements.GetDictionary(0).Elements.GetInteger("/Ff"));
            }
        }

        [Fact]
        public void RemovesAFieldAndItsWidget()
        {
            string path = MakeForm((pdf, fields) =>
            {
                // One dictionary serves as both field and widget annotation, listed in /Fields and
                // in the page's /Annots.
                var widget = AddField(pdf, fields, "Widget", "/Btn", 0);
                widget.Elements.SetName("/Subtype", "/Widget");
                pdf.Pages[0].Elements["/Annots"] = new PdfArray(pdf, widget.Reference);
            });
            using (Document document = Open(path))
            using (Form form = document.Form)
            using (FormField widget = form.AddField<ButtonFormField>("Widget"))
            using (var page = new Page(document, 0))
            {
                // The widget's page hears of changes made through its field.
                var events = new System.Collections.Generic.List<string>();
                page.AnnotationChanged += (s, e) => events.Add("changed");
                page.AnnotationRemoved += (s, e) => events.Add("removed");
                page.ContentChanged += (s, e) => events.Add("content");
                Annotation annotation = page.Annotations[0];
                annotation.Focus();
                // Changing the field raises AnnotationChanged and ContentChanged. Removing it
                // raises AnnotationRemoved and ContentChanged and drops the focus given just
                // before.
                widget.IsReadOnly = true;
                form.RemoveField(widget);
                Assert.Equal(new[] { "changed", "content", "removed", "content" }, events);
                Assert.False(annotation.IsFocused);
                // A second removal finds no object.
                Assert.Equal((int)ErrorCode.NoObject, Assert.Throws<Error>(() => form.RemoveField(widget)).Code);
                Assert.True(form.IsEmpty);
                PdfDocument saved = Saved(document);
                Assert.Empty(Fields(saved).Elements);
                // The page keeps an /Annots array, now empty.
                Assert.Empty(saved.Pages[0].Elements.GetArray("/Annots").Elements);
            }
        }

        [Fact]
        public void DefaultStyleAndAlignmentReachDaAndQ()
        {
            using (Document document = Open(MakeForm()))
            using (Form form = document.Form)
            using (var style = new RichTextStyle { FontSize = 14, TextAlign = TextAlign.Center })
            {
                FormField styled = form.AddField<TextFormField>("Styled"), aligned = form.AddField<TextFormField>("Aligned");
                styled.DefaultStyle = style;
                // A centred style gives alignment 1; an untouched field reads 0.
                Assert.Equal(1, styled.TextAlignment);
                Assert.Equal(0, aligned.TextAlignment);
                aligned.TextAlignment = 2;
                // Alignment accepts 0 to 2; 3 is refused.
                Assert.Equal((int)ErrorCode.InvalidArgument, Assert.Throws<Error>(() => aligned.TextAlignment = 3).Code);

                PdfArray fields = Fields(Saved(document));
                // The style's size replaces the form's 0 in /DA, keeping font and colour.
                Assert.Equal("/Helv 14 Tf 0 g", Field(fields, 0).Elements.GetString("/DA"));
                Assert.Equal(1, Field(fields, 0).Elements.GetInteger("/Q"));
                Assert.Equal(2, Field(fields, 1).Elements.GetInteger("/Q"));
            }
        }

        [Fact]
        public void MergedStyleTakesTheBaseUnsetValues()
        {
            using (Document document = Open(MakeForm()))
            using (Form form = document.Form)
            using (var style = new RichTextStyle { FontSize = 9 })
            using (var baseStyle = new RichTextStyle { FontSize = 20, TextAlign = TextAlign.Right, FontStyle = FontStyle.Italic })
            {
                // MergeWith fills only what style leaves unset: its own size 9 stays and the
                // base's right alignment is taken, giving TextAlignment 2.
                style.MergeWith(baseStyle);
                FormField field = form.AddField<TextFormField>("Field");
                field.DefaultStyle = style;
                Assert.Equal(2, field.TextAlignment);
                // Equal only when the same native style: not a copy.
                using (var copy = new RichTextStyle(style))
                    Assert.NotEqual(style, copy);
                // An undefined alignment value is refused.
                Assert.Throws<Error>(() => style.TextAlign = (TextAlign)7);
                // /DA carries the merged style's 9, not the base's 20.
                Assert.Equal("/Helv 9 Tf 0 g", Field(Fields(Saved(document)), 0).Elements.GetString("/DA"));
            }
        }

        [Fact]
        public void ResetValueRestoresTheDefaultValue()
        {
            string path = MakeForm((pdf, fields) =>
            {
                var total = AddField(pdf, fields, "Total", "/Tx", 0);
                // Total has value 1 and default 0, Plain has a value but no default, and Kept is
                // never reset.
                total.Elements.SetString("/V", "1");
                total.Elements.SetString("/DV", "0");
                AddField(pdf, fields, "Plain", "/Tx", 0).Elements.SetString("/V", "7");
                AddField(pdf, fields, "Kept", "/Tx", 0).Elements.SetString("/V", "8");
            });
            using (Document document = Open(path))
            using (Form form = document.Form)
            {
                form.AddField<TextFormField>("Total").ResetValue();
                form.AddField<TextFormField>("Plain").ResetValue();
                PdfArray fields = Fields(Saved(document));
                // Reset copies /DV into /V; without /DV, /V is removed.
                Assert.Equal("0", Field(fields, 0).Elements.GetString("/V"));
                Assert.False(Field(fields, 1).Elements.ContainsKey("/V"));
                Assert.Equal("8", Field(fields, 2).Elements.GetString("/V"));
            }
        }
    }
}
