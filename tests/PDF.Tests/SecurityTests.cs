/*
 * Tests how the document handles encrypted PDFs built with PDFsharp: which password unlocks it,
 * the permissions each password gives, which edits are refused, and what a save keeps. Encrypt and
 * MakeEncrypted make the shared inputs; SignatureField builds signature fields, with or without a
 * DocMDP transform, to check which permissions each signature carries. Further tests cover
 * catalog-derived facts (tagged, signed, QuickSign), the timestamp URL rule on SigningInfo, and
 * certificate lookup in the current user's store through the native store singleton, using a
 * throwaway self-signed certificate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using PdfSharp.Pdf;
using Xunit;

namespace PDF.Tests
{
    public class SecurityTests : PdfTest
    {
        /// <summary>
        /// Both passwords set means PDFsharp encrypts on save. Print and modify rights are
        /// withdrawn, so the user password yields a restricted document.
        /// </summary>
        private static void Encrypt(PdfDocument pdf)
        {
            pdf.SecuritySettings.UserPassword = "user";
            pdf.SecuritySettings.OwnerPassword = "owner";
            pdf.SecuritySettings.PermitPrint = false;
            pdf.SecuritySettings.PermitModifyDocument = false;
        }

        /// <summary>
        /// Two pages; revision2 switches to PDFsharp's V1 encryption. Each variant gets its own
        /// file name, so both can exist in the folder at once.
        /// </summary>
        private string MakeEncrypted(bool revision2 = false) => MakePdf(pdf =>
        {
            AddPages(pdf, 2);
            if (revision2)
                pdf.SecurityHandler.SetEncryptionToV1();
            Encrypt(pdf);
        }, revision2 ? "r2.pdf" : "encrypted.pdf");

        [Fact]
        public void UserPasswordUnlocksReadOnlyWithTheRestrictedPermissions()
        {
            using (Document document = Open(MakeEncrypted()))
            {
                // Before any password, the document reports no pages, refuses to create a Page and
                // grants no effective permissions.
                Assert.True(document.RequiresPassword);
                Assert.Equal(0, document.PageCount);
                Assert.Throws<Error>(() => new Page(document, 0));
                Assert.Equal(Permissions.None, document.EffectivePermissions);
                var changed = new List<string>();
                // Collects property change notifications raised by SetPassword.
                document.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

                document.SetPassword("user");
                Assert.False(document.RequiresPassword);
                Assert.Equal(2, document.PageCount);
                Assert.Equal("user", document.Password);
                // Permissions is the full set minus Print and Modify. EffectivePermissions is
                // narrower still: Copy, Extract and PrintHighQuality.
                Assert.Equal(document.FullAccessPermissions & ~(Permissions.Print | Permissions.Modify), document.Permissions);
                Assert.Equal(Permissions.Copy | Permissions.Extract | Permissions.PrintHighQuality, document.EffectivePermissions);
                // Unlocking reports only EffectivePermissions as changed.
                Assert.Equal(new[] { "EffectivePermissions" }, changed);
                // Each kind of edit is refused with AccessDenied: removing pages, rotating a page
                // and adding to an incremental Update.
                Assert.Equal((int)ErrorCode.AccessDenied, Assert.Throws<Error>(() => document.RemovePages(0, 1)).Code);
                using (var page = new Page(document, 0))
                    Assert.Equal((int)ErrorCode.AccessDenied, Assert.Throws<Error>(() => page.Rotate(90)).Code);
                Assert.Equal((int)ErrorCode.AccessDenied, Assert.Throws<Error>(() => new Update(document).Add(new Dictionary(), new byte[1])).Code);
                // Saving writes the unchanged file, still encrypted.
                string copy = System.IO.Path.Combine(Folder, "copy.pdf");
                document.SaveOptimizedAsync(copy, System.Threading.CancellationToken.None, null).GetAwaiter().GetResult();
                using (Document reopened = Open(copy))
                    Assert.True(reopened.RequiresPassword);
            }
        }

        [Fact]
        public void AnAes256DocumentIsNotSavedWithoutItsUserPassword()
        {
            // V5 is AES-256. Opening with only the owner password still allows reading, but the
            // save below must fail.
            string path = MakePdf(pdf => { AddPages(pdf, 1); pdf.SecurityHandler.SetEncryptionToV5(); Encrypt(pdf); });
            using (Document document = Open(path))
            {
                document.SetPassword("owner");
                // GetResult rethrows the task's exception unwrapped, so the thrown object itself
                // is checked for being an Error with Unsupported.
                var save = Assert.ThrowsAny<Exception>(() => document.SaveOptimizedAsync(System.IO.Path.Combine(Folder, "out.pdf"), System.Threading.CancellationToken.None, null).GetAwaiter().GetResult());
                Assert.Equal((int)ErrorCode.Unsupported, Assert.IsType<Error>(save).Code);
            }
        }

        [Fact]
        public void EmptyUserPasswordOpensWithoutAsking()
        {
            // Only an owner password is set, so the user password is empty. The file opens without
            // a prompt but keeps the print restriction.
            string path = MakePdf(pdf => { AddPages(pdf, 2); pdf.SecuritySettings.OwnerPassword = "owner"; pdf.SecuritySettings.PermitPrint = false; });
            using (Document document = Open(path))
            {
                Assert.False(document.RequiresPassword);
                Assert.Equal(2, document.PageCount);
                Assert.False(document.Permissions.HasFlag(Permissions.Print));
            }
        }

        [Fact]
        public void OwnerPasswordGivesFullAccessAndXfaClearsItsBits()
        {
            using (Document document = Open(MakeEncrypted()))
            {
                document.SetPassword("user");
                // This page is created under the user password and used again after switching to
                // the owner password, so a Page object stays valid across the switch.
                var page = new Page(document, 0);
                document.SetPassword("owner");
                Assert.Equal(2, document.PageCount);
                Assert.Equal(document.FullAccessPermissions, document.EffectivePermissions);
                Assert.True(document.Permissions.HasFlag(Permissions.Print | Permissions.Modify | Permissions.Assemble | Permissions.Sign));
                page.Rotate(90);
                using (var again = new Page(document, 0))
                    Assert.Equal(90, again.Rotation);
                // With full access the password is only checked: no change is lost.
                document.RemovePages(1, 1);
                document.SetPassword("user");
                // A wrong password throws even on an unlocked document, and the page count
                // afterwards shows it changed nothing.
                Assert.Throws<Error>(() => document.SetPassword("wrong"));
                Assert.Equal(1, document.PageCount);
                // A save keeps the encryption and both passwords.
                string saved = System.IO.Path.Combine(Folder, "saved.pdf");
                document.SaveOptimizedAsync(saved, System.Threading.CancellationToken.None, null).GetAwaiter().GetResult();
                using (Document reopened = Open(saved))
                {
                    Assert.True(reopened.RequiresPassword);
                    reopened.SetPassword("user");
                    Assert.Equal(1, reopened.PageCount);
                }
            }
            string xfa = MakePdf(pdf =>
            {
                AddPages(pdf, 1);
                // An /XFA entry in the AcroForm, without encryption, is enough to drop the Sign
                // and EditForms bits.
                pdf.Internals.Catalog.Elements["/AcroForm"] = new PdfDictionary(pdf) { Elements = { ["/XFA"] = new PdfArray(pdf) } };
            }, "xfa.pdf");
            using (Document document = Open(xfa))
                Assert.Equal(document.FullAccessPermissions & ~(Permissions.Sign | Permissions.EditForms), document.Permissions);
            using (Document document = Open(MakeEncrypted(revision2: true)))
            {
                document.SetPassword("user");
                // Under V1 encryption the full-access set holds only these six flags. The user
                // password then removes Print and Modify from it.
                Assert.Equal(Permissions.Print | Permissions.Modify | Permissions.Copy | Permissions.Annotate | Permissions.Sign | Permissions.EditForms, document.FullAccessPermissions);
                Assert.Equal(Permissions.Copy | Permissions.Annotate | Permissions.Sign | Permissions.EditForms, document.Permissions);
            }
        }

        [Fact]
        public void WrongOrNullPasswordThrowsAndKeepsTheDocumentLocked()
        {
            using (Document document = Open(MakeEncrypted()))
            {
                // A wrong password is InvalidArgument; null is rejected separately with
                // ArgumentNullException. Neither unlocks the document, and Password stays empty.
                Assert.Equal((int)ErrorCode.InvalidArgument, Assert.Throws<Error>(() => document.SetPassword("wrong")).Code);
                Assert.Throws<ArgumentNullException>(() => document.SetPassword(null));
                Assert.True(document.RequiresPassword);
                Assert.Equal("", document.Password);
            }
        }

        /// <summary>
        /// Builds a /Sig field whose /V value dictionary is attached only when signed. A nonzero
        /// docMdp adds a DocMDP reference whose /P holds that number. When signed is false the
        /// value, DocMDP included, is left off the field.
        /// </summary>
        private static PdfDictionary SignatureField(PdfDocument pdf, bool signed, int docMdp = 0)
        {
            var field = new PdfDictionary(pdf);
            field.Elements["/FT"] = new PdfName("/Sig");
            var value = new PdfDictionary(pdf);
            if (docMdp != 0)
            {
                var reference = new PdfDictionary(pdf);
                reference.Elements["/TransformMethod"] = new PdfName("/DocMDP");
                reference.Elements["/TransformParams"] = new PdfDictionary(pdf);
                reference.Elements.GetDictionary("/TransformParams").Elements["/P"] = new PdfInteger(docMdp);
                value.Elements["/Reference"] = new PdfArray(pdf, reference);
            }
            if (signed)
                field.Elements["/V"] = value;
            return field;
        }

        [Fact]
        public void SignaturesOfSignedFieldsCarryTheirDocMdpPermissions()
        {
            string path = MakePdf(pdf =>
            {
                AddPages(pdf, 1);
                PdfDictionary parent = SignatureField(pdf, false), text = new PdfDictionary(pdf);
                PdfDictionary kid = SignatureField(pdf, true, 3);
                // The kid has no /FT of its own and sits under a /Sig parent, so it counts as a
                // signature field only through the parent.
                kid.Elements.Remove("/FT");
                parent.Elements["/Kids"] = new PdfArray(pdf, kid);
                text.Elements["/FT"] = new PdfName("/Tx");
                text.Elements["/V"] = new PdfString("text");
                var form = new PdfDictionary(pdf);
                // Fields in order: signed with P 1, the parent with its signed P 3 kid, unsigned
                // with P 2, a text field, and signed with no DocMDP. Only three of them carry
                // signatures.
                form.Elements["/Fields"] = new PdfArray(pdf, SignatureField(pdf, true, 1), parent, SignatureField(pdf, false, 2), text, SignatureField(pdf, true));
                pdf.Internals.Catalog.Elements["/AcroForm"] = form;
                Encrypt(pdf);
            });
            using (Document document = Open(path))
            {
                int changes = 0;
                document.SignaturesChanged += (sender, e) => changes++;
                // Signatures are not read while the document is locked; unlocking raises
                // SignaturesChanged once.
                Assert.False(document.IsSigned);
                document.SetPassword("owner");
                Assert.Equal(1, changes);
                Assert.True(document.IsSigned);
                // Adding and then removing a signature field raises the event once each, taking
                // the count from 1 to 3.
                document.Form.RemoveField(document.Form.AddField<SignatureFormField>("New"));
                Assert.Equal(3, changes);
                IReadOnlyList<Signature> signatures = document.Signatures;
                // Signatures keep field order. P 1 maps to ReadOnly; P 3 maps to ReadOnly plus
                // FillForms, Sign and Annotate; a signature with no DocMDP carries full access.
                Assert.Equal(new[] { Permissions.ReadOnly, Permissions.ReadOnly | Permissions.FillForms | Permissions.Sign | Permissions.Annotate, document.FullAccessPermissions },
                    signatures.Select(signature => signature.Permissions));
                foreach (Signature signature in signatures)
                {
                    // Disposing twice must not throw.
                    signature.Dispose();
                    signature.Dispose();
                }
            }
        }

        [Fact]
        public void DocumentFactsComeFromTheCatalogAndAreFalseWithoutADocument()
        {
            string path = MakePdf(pdf =>
            {
                AddPages(pdf, 1);
                var markInfo = new PdfDictionary(pdf);
                // A /MarkInfo with /Marked true together with a /StructTreeRoot makes the document
                // tagged.
                markInfo.Elements["/Marked"] = new PdfBoolean(true);
                pdf.Internals.Catalog.Elements["/MarkInfo"] = markInfo;
                pdf.Internals.Catalog.Elements["/StructTreeRoot"] = new PdfDictionary(pdf);
                var quickSign = new PdfDictionary(pdf);
                quickSign.Elements["/Subtype"] = new PdfName("/Widget");
                // A widget annotation with /IT /QuickSign is what HasAnyIdsMarkedAsQuickSign
                // detects; it involves no signature.
                quickSign.Elements["/IT"] = new PdfName("/QuickSign");
                pdf.Pages[0].Elements["/Annots"] = new PdfArray(pdf, quickSign);
            });
            using (Document document = Open(path))
            {
                Assert.True(document.IsTagged);
                Assert.False(document.IsSigned);
                Assert.Empty(document.Signatures);
                Assert.True(document.HasAnyIdsMarkedAsQuickSign);
            }
            using (Document document = Open(MakePdf(pdf => AddPages(pdf, 1), "plain.pdf")))
                Assert.False(document.IsTagged);
            // A Document that was never opened answers false to all three facts rather than
            // throwing.
            using (var document = new Document(DocumentEnvironment))
                Assert.False(document.IsSigned || document.IsTagged || document.HasAnyIdsMarkedAsQuickSign);
        }

        [Fact]
        public void TimestampServerUrlMustBeHttpOrHttps()
        {
            var info = new SigningInfo { TimestampServerUrl = new Uri("https://tsa.example/") };
            // A URI with a scheme other than http or https throws Unsupported and leaves the
            // previous value in place; null clears it.
            var error = Assert.Throws<Error>(() => info.TimestampServerUrl = new Uri("ftp://tsa.example/"));
            Assert.Equal((int)ErrorCode.Unsupported, error.Code);
            Assert.Equal(new Uri("https://tsa.example/"), info.TimestampServerUrl);
            info.TimestampServerUrl = null;
            Assert.Null(info.TimestampServerUrl);
        }

        /// <summary>
        /// Looks up a certificate by subject through the native store singleton, releasing the
        /// native name and result before returning. Because it asserts a 0 return code even when
        /// nothing matches, a missing certificate shows up as null.
        /// </summary>
        private static unsafe X509Certificate2 Find(string subject, bool privateKeyRequired)
        {
            CPdfCertificateName* name = Module1.NativeOf<CPdfCertificateName>(subject);
            CPdfCertificateImpl* result = null;
            Assert.Equal(0, CertificateStore.Singleton.FindCertificateBySubject(name, privateKeyRequired, null, &result));
            Module1.Release(name);
            X509Certificate2 found = Module1.StateOf<X509Certificate2>(result);
            Module1.Release(result);
            return found;
        }

        [Fact]
        public void FindsACertificateOfTheCurrentUserBySubject()
        {
            // A random subject guarantees no existing certificate matches and separate runs don't
            // collide.
            string subject = "CN=PDF SDK Test " + Guid.NewGuid().ToString("N");
            // Self-signed RSA certificate valid from a day ago to a day from now, created with its
            // key, so it can satisfy the private-key lookup.
            using (RSA key = RSA.Create(2048))
            using (X509Certificate2 certificate = new CertificateRequest(subject, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
                .CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1)))
            using (var store = new X509Store(StoreName.My, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadWrite);
                store.Add(certificate);
                try
                {
                    Assert.Equal(certificate.Thumbprint, Find(subject, true)?.Thumbprint);
                    Assert.Equal(certificate.Thumbprint, Find(subject, false)?.Thumbprint);
                    // An absent subject yields null rather than an error.
                    Assert.Null(Find("CN=Absent " + Guid.NewGuid().ToString("N"), false));
                }
                finally
                {
                    // Removes the certificate even if an assertion failed, so the user store is
                    // not left with test certificates.
                    store.Remove(certificate);
                }
            }
        }
    }
}
