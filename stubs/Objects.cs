// Stand-in for the SDK's native core: free-standing PDF dictionaries and arrays (a document's user
// data, objects to add to a document), built on PDFsharp.
using PdfSharp.Pdf;

internal partial class Module1
{
    internal static unsafe CPdfDictionary* CPdfDictionary_Create() => NativeOf<CPdfDictionary>(new PdfDictionary());

    internal static unsafe uint CPdfDictionary_GetSize(CPdfDictionary* dictionary) => (uint)StateOf<PdfDictionary>(dictionary).Elements.Count;

    internal static unsafe int CPdfDictionary_SetValue(CPdfDictionary* dictionary, sbyte* key, CPdfObject* value) => SetValue(dictionary, key, StateOf<PdfObject>(value));

    internal static unsafe int CPdfDictionary_SetValue(CPdfDictionary* dictionary, sbyte* key, double value) => SetValue(dictionary, key, new PdfReal(value));

    internal static unsafe int CPdfDictionary_SetValue(CPdfDictionary* dictionary, sbyte* key, int value) => SetValue(dictionary, key, new PdfInteger(value));

    internal static unsafe int CPdfDictionary_SetValue(CPdfDictionary* dictionary, sbyte* key, sbyte* name) => SetValue(dictionary, key, new PdfName(NameOf(name)));

    internal static unsafe int CPdfDictionary_SetValue(CPdfDictionary* dictionary, sbyte* key, uint objectNumber, uint generation) => SetValue(dictionary, key, ReferenceTo(objectNumber, generation));

    internal static unsafe CPdfArray* CPdfArray_Create() => NativeOf<CPdfArray>(new PdfArray());

    internal static unsafe int CPdfArray_GetSize(CPdfArray* array) => StateOf<PdfArray>(array).Elements.Count;

    internal static unsafe int CPdfArray_Append(CPdfArray* array, double value) => Append(array, new PdfReal(value));

    internal static unsafe int CPdfArray_Append(CPdfArray* array, int value) => Append(array, new PdfInteger(value));

    internal static unsafe int CPdfArray_Append(CPdfArray* array, sbyte* name) => Append(array, new PdfName(NameOf(name)));

    internal static unsafe int CPdfArray_Append(CPdfArray* array, uint objectNumber, uint generation) => Append(array, ReferenceTo(objectNumber, generation));

    /// <summary>
    /// A PDF name from the 8-bit string, with or without its leading slash.
    /// </summary>
    private static unsafe string NameOf(sbyte* name)
    {
        string text = new string(name);
        return text.StartsWith('/') ? text : "/" + text;
    }

    /// <summary>
    /// A reference to an indirect object; a free-standing object has no document to resolve it in,
    /// so it is kept as the reference's text, which PDF writes unchanged.
    /// </summary>
    private static PdfItem ReferenceTo(uint objectNumber, uint generation) => new PdfLiteral(objectNumber + " " + generation + " R");

    private static unsafe int SetValue(CPdfDictionary* dictionary, sbyte* key, PdfItem value)
    {
        PdfDictionary state = StateOf<PdfDictionary>(dictionary);
        if (state == null || key == null || value == null)
            return -996;
        state.Elements[NameOf(key)] = value;
        return 0;
    }

    private static unsafe int Append(CPdfArray* array, PdfItem value)
    {
        PdfArray state = StateOf<PdfArray>(array);
        if (state == null)
            return -996;
        state.Elements.Add(value);
        return 0;
    }
}
