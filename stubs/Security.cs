// Stand-in for the SDK's native core: passwords, permissions, document facts and signatures, built on
// PDFsharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Permissions = PDF.Permissions;

internal sealed partial class NativeDocument
{
    public const Permissions AllPermissions = Permissions.Print | Permissions.Modify | Permissions.Copy | Permissions.Annotate
        | Permissions.FillForms | Permissions.Extract | Permissions.Assemble | Permissions.PrintHighQuality | Permissions.Sign | Permissions.EditForms;

    /// <summary>
    /// The password in use, null-terminated, in memory that the garbage collector does not move.
    /// </summary>
    public char[] PasswordBuffer;

    /// <summary>
    /// The encryption dictionary that the file was opened with, or null.
    /// </summary>
    public PdfDictionary Encryption => Pdf != null && Pdf.SecurityHandler.Elements.ContainsKey("/Filter") ? Pdf.SecurityHandler : null;

    /// <summary>
    /// Only the owner password (or no encryption) opens the document for modification; the user password
    /// opens it read-only, and a locked document is read-only too.
    /// </summary>
    public bool IsReadOnly => Pdf == null || Pdf.IsReadOnly;

    /// <summary>
    /// All permissions that the security handler knows: revision 2 handlers lack the bits of revision 3.
    /// </summary>
    public Permissions FullAccess => Encryption == null || Encryption.Elements.GetInteger("/R") >= 3
        ? AllPermissions
        : AllPermissions & ~(Permissions.FillForms | Permissions.Extract | Permissions.Assemble | Permissions.PrintHighQuality);

    /// <summary>
    /// None while locked, full access with the owner password or without encryption, else the /P bits.
    /// </summary>
    public Permissions Granted => Pdf == null ? Permissions.None
        : Encryption == null || !Pdf.IsReadOnly ? FullAccess : (Permissions)(uint)Encryption.Elements.GetInteger("/P") & FullAccess;

    /// <summary>
    /// Opens the document again from its bytes with the password: for modification with the owner password
    /// (PDFsharp modifies only then), else read-only with the user password. The live pages stand for the
    /// reopened ones. An unencrypted document has no password to set, and one open for changes has full
    /// access already: its password is only checked, so no change is lost.
    /// </summary>
    public int SetPassword(string password)
    {
        if (Pdf != null && Encryption == null)
            return 0;
        if (Pdf != null && !IsReadOnly)
        {
            try
            {
                PdfReader.Open(new MemoryStream(Source), password, PdfDocumentOpenMode.Import);
                return 0;
            }
            catch (PdfReaderException)
            {
                return -996;
            }
        }
        int code = OpenWith(Source, password, out PdfDocument pdf);
        if (code != 0)
            return code;
        Permissions permissions = Granted;
        bool readOnly = IsReadOnly;
        int signatures = SignatureValues().Count;
        List<PdfPage> before = Pdf == null ? new List<PdfPage>() : PageList;
        Dictionary<PdfObject, PdfObject> objects = Pdf == null ? null : PairObjects(Pdf, pdf);
        SetPdf(pdf);
        for (int i = 0; i < Math.Min(before.Count, pdf.PageCount); i++)
            Rebind(before[i], pdf.Pages[i]);
        if (objects != null)
            Reopened(objects.Select(pair => (pair.Key, pair.Value)));
        Password = password;
        PasswordBuffer = GC.AllocateArray<char>(password.Length + 1, true);
        password.CopyTo(0, PasswordBuffer, 0, password.Length);
        if (Granted != permissions || IsReadOnly != readOnly)
            ObserverTarget?.RaiseEffectivePermissionsChanged();
        if (SignatureValues().Count != signatures)
            ObserverTarget?.RaiseSignaturesChanged();
        // A document opens when it is first unlocked.
        if (objects == null)
            ScriptEngine.RunInitScripts(this);
        return 0;
    }

    /// <summary>
    /// Opens a PDF with the password: for changes with the owner password, else read-only (PDFsharp opens
    /// a document for changes only with the owner password).
    /// </summary>
    public static int OpenWith(byte[] source, string password, out PdfDocument pdf)
    {
        int code = Open(source, password, out pdf);
        if (code != -996)
            return code;
        try
        {
            pdf = PdfReader.Open(new MemoryStream(source), password, PdfDocumentOpenMode.Import);
            return 0;
        }
        catch (PdfReaderException)
        {
            return code;
        }
    }

    /// <summary>
    /// An AES-256 document (revisions 5 and 6) open for changes: its user password cannot be had from the
    /// owner password, so saving it would lose its open protection.
    /// </summary>
    public bool LosesUserPassword => Encryption != null && !IsReadOnly && Encryption.Elements.GetInteger("/V") >= 5;

    /// <summary>
    /// Before a save: PDFsharp writes a document opened with its owner password unencrypted, so its
    /// encryption is set again, with the owner password and the user password that /O holds (revisions 2
    /// to 4 of the standard security handler; with revisions 5 and 6 it cannot be had: a kept state has an empty one, and a save is refused).
    /// </summary>
    public void KeepEncryption()
    {
        PdfDictionary handler = Encryption;
        if (handler == null || IsReadOnly || Password == null)
            return;
        int version = handler.Elements.GetInteger("/V");
        bool encryptMetadata = !(handler.Elements["/EncryptMetadata"] is PdfBoolean { Value: false });
        string method = handler.Elements.GetDictionary("/CF")?.Elements.GetDictionary("/StdCF")?.Elements.GetName("/CFM");
        Pdf.SecuritySettings.UserPassword = version < 5 ? UserPassword(handler, Password) : "";
        Pdf.SecuritySettings.OwnerPassword = Password;
        if (version == 1)
            Pdf.SecurityHandler.SetEncryptionToV1();
        else if (version == 2)
            Pdf.SecurityHandler.SetEncryptionToV2(handler.Elements.GetInteger("/Length"));
        else if (version == 4 && method == "/AESV2")
            Pdf.SecurityHandler.SetEncryptionToV4UsingAES(encryptMetadata);
        else if (version == 4)
            Pdf.SecurityHandler.SetEncryptionToV4UsingRC4(encryptMetadata);
        else
            Pdf.SecurityHandler.SetEncryptionToV5(encryptMetadata);
    }

    private static readonly byte[] PasswordPadding = { 0x28, 0xBF, 0x4E, 0x5E, 0x4E, 0x75, 0x8A, 0x41, 0x64, 0x00, 0x4E, 0x56, 0xFF, 0xFA, 0x01, 0x08,
        0x2E, 0x2E, 0x00, 0xB6, 0xD0, 0x68, 0x3E, 0x80, 0x2F, 0x0C, 0xA9, 0xFE, 0x64, 0x53, 0x69, 0x7A };

    /// <summary>
    /// The user password that /O holds, RC4-encrypted with the key of the owner password (the PDF
    /// specification's algorithm for it).
    /// </summary>
    private static string UserPassword(PdfDictionary handler, string ownerPassword)
    {
        int revision = handler.Elements.GetInteger("/R"), length = revision == 2 ? 5 : handler.Elements.GetInteger("/Length") / 8;
        byte[] key = MD5.HashData(Encoding.Latin1.GetBytes(ownerPassword).Concat(PasswordPadding).Take(32).ToArray());
        for (int i = 0; revision >= 3 && i < 50; i++)
            key = MD5.HashData(key.Take(length).ToArray());
        key = key.Take(length).ToArray();
        byte[] data = Encoding.Latin1.GetBytes(handler.Elements.GetString("/O"));
        for (int i = revision == 2 ? 0 : 19; i >= 0; i--)
            data = Rc4(key.Select(b => (byte)(b ^ i)).ToArray(), data);
        int end = Enumerable.Range(0, 33).First(n => n == 32 || data.Skip(n).SequenceEqual(PasswordPadding.Take(32 - n)));
        return Encoding.Latin1.GetString(data, 0, end);
    }

    private static byte[] Rc4(byte[] key, byte[] data)
    {
        byte[] s = Enumerable.Range(0, 256).Select(i => (byte)i).ToArray(), result = new byte[data.Length];
        for (int i = 0, j = 0; i < 256; i++)
        {
            j = (j + s[i] + key[i % key.Length]) & 255;
            (s[i], s[j]) = (s[j], s[i]);
        }
        for (int k = 0, i = 0, j = 0; k < data.Length; k++)
        {
            i = (i + 1) & 255;
            j = (j + s[i]) & 255;
            (s[i], s[j]) = (s[j], s[i]);
            result[k] = (byte)(data[k] ^ s[(s[i] + s[j]) & 255]);
        }
        return result;
    }

    /// <summary>
    /// The values (signature dictionaries) of the signed signature fields, in field order.
    /// </summary>
    public List<PdfDictionary> SignatureValues()
    {
        var values = new List<PdfDictionary>();
        PdfArray fields = Pdf?.Internals.Catalog.Elements.GetDictionary("/AcroForm")?.Elements.GetArray("/Fields");
        if (fields != null)
            AddSignatureValues(fields, null, values);
        return values;
    }

    private static void AddSignatureValues(PdfArray fields, string inheritedType, List<PdfDictionary> values)
    {
        for (int i = 0; i < fields.Elements.Count; i++)
        {
            PdfDictionary field = fields.Elements.GetDictionary(i);
            if (field == null)
                continue;
            string type = field.Elements.ContainsKey("/FT") ? field.Elements.GetName("/FT") : inheritedType;
            PdfDictionary value = field.Elements.GetDictionary("/V");
            if (type == "/Sig" && value != null)
                values.Add(value);
            else if (field.Elements.GetArray("/Kids") is PdfArray kids)
                AddSignatureValues(kids, type, values);
        }
    }
}

internal static partial class NativeMethods
{
    /// <summary>
    /// Whether the form holds XFA (/AcroForm /XFA).
    /// </summary>
    internal static unsafe bool _PdfContainsXFA(CPdfDocument* document)
    {
        PdfDocument pdf = NativeDocument.Of(document)?.Pdf;
        return pdf != null && pdf.Internals.Catalog.Elements.GetDictionary("/AcroForm")?.Elements.ContainsKey("/XFA") == true;
    }

    internal static unsafe bool _PdfRequiresPassword(CPdfDocumentBase* document)
    {
        return NativeDocument.Of(document)?.RequiresPassword ?? false;
    }

    internal static unsafe int _PdfSetPassword(CPdfDocument* document, string password)
    {
        NativeDocument state = NativeDocument.Of(document);
        return state == null ? -999 : state.SetPassword(password);
    }

    internal static unsafe char* _PdfDocumentPassword(CPdfDocumentBase* document)
    {
        char[] buffer = NativeDocument.Of(document)?.PasswordBuffer;
        if (buffer == null)
            return null;
        fixed (char* chars = buffer)
            return chars;
    }

    internal static unsafe ulong _PdfGetPermissions(CPdfDocument* document)
    {
        return (ulong)(NativeDocument.Of(document)?.Granted ?? PDF.Permissions.None);
    }

    internal static unsafe long _PdfGetFullAccessPermissions(CPdfDocument* document)
    {
        return (long)(NativeDocument.Of(document)?.FullAccess ?? PDF.Permissions.None);
    }

    /// <summary>
    /// Read-only, or with modifications disabled.
    /// </summary>
    internal static unsafe bool _PdfIsReadOnly(CPdfDocumentBase* document)
    {
        NativeDocument state = NativeDocument.Of(document);
        return state == null || state.IsReadOnly || state.ModificationsDisabled;
    }

    internal static unsafe bool _IsSigned(CPdfDocument* document)
    {
        return NativeDocument.Of(document)?.SignatureValues().Count > 0;
    }

    /// <summary>
    /// A document is tagged when its /MarkInfo says /Marked and it has a structure tree.
    /// </summary>
    internal static unsafe bool _IsTagged(CPdfDocument* document)
    {
        PdfDictionary catalog = NativeDocument.Of(document)?.Pdf?.Internals.Catalog;
        PdfDictionary markInfo = catalog?.Elements.GetDictionary("/MarkInfo");
        return markInfo != null && markInfo.Elements.GetBoolean("/Marked") && catalog.Elements.GetDictionary("/StructTreeRoot") != null;
    }

    /// <summary>
    /// Whether an annotation of a page is marked as Quick Sign, as the annotation tells.
    /// </summary>
    internal static unsafe bool _HasAnyIdsMarkedAsQuickSign(CPdfDocumentBase* document)
    {
        PdfDocument pdf = NativeDocument.Of(document)?.Pdf;
        for (int i = 0; pdf != null && i < pdf.PageCount; i++)
        {
            PdfArray annotations = pdf.Pages[i].Elements.GetArray("/Annots");
            for (int j = 0; annotations != null && j < annotations.Elements.Count; j++)
            {
                CPdfAnnotation* annotation = Module1.NativeOf<CPdfAnnotation>(annotations.Elements.GetDictionary(j));
                bool marked = annotation != null && Module1.CPdfAnnotation_IsMarkedAsQuickSig(annotation);
                Module1.Release(annotation);
                if (marked)
                    return true;
            }
        }
        return false;
    }

    internal static unsafe ulong _PdfSignatureCount(CPdfDocument* document)
    {
        return (ulong)(NativeDocument.Of(document)?.SignatureValues().Count ?? 0);
    }

    /// <summary>
    /// The native signature of the signed signature field at the index: its signature dictionary.
    /// </summary>
    internal static unsafe CPdfSignature* _PdfSignature(CPdfDocument* document, ulong index)
    {
        return Module1.NativeOf<CPdfSignature>(NativeDocument.Of(document).SignatureValues()[(int)index]);
    }
}

internal partial class Module1
{
    /// <summary>
    /// The permissions that a signature leaves: by its DocMDP transform (/Reference ... /TransformParams /P,
    /// 2 when absent) 1 no changes, 2 also form filling and signing, 3 also annotations; all without one.
    /// </summary>
    internal static unsafe ulong CPdfSignature_GetPermissions(CPdfSignature* signature)
    {
        PdfArray references = StateOf<PdfDictionary>(signature)?.Elements.GetArray("/Reference");
        for (int i = 0; references != null && i < references.Elements.Count; i++)
        {
            PdfDictionary reference = references.Elements.GetDictionary(i);
            if (reference == null || reference.Elements.GetName("/TransformMethod") != "/DocMDP")
                continue;
            PdfDictionary parameters = reference.Elements.GetDictionary("/TransformParams");
            int level = parameters != null && parameters.Elements.ContainsKey("/P") ? parameters.Elements.GetInteger("/P") : 2;
            Permissions permissions = Permissions.ReadOnly;
            if (level >= 2)
                permissions |= Permissions.FillForms | Permissions.Sign;
            if (level >= 3)
                permissions |= Permissions.Annotate;
            return (ulong)permissions;
        }
        return (ulong)NativeDocument.AllPermissions;
    }
}
