/*
 * Small unsafe helpers for native memory shared with a PDF library. Most take a handle whose first
 * eight bytes hold a native pointer, and they read that pointer back as a typed pointer, overwrite
 * it, or zero it; zero is the empty value the Free helpers skip. Array helpers add position times
 * a fixed stride to the base pointer stored in the array's first eight bytes. Another group keeps
 * managed objects reachable from native slots by storing a GCHandle's IntPtr in the slot. Such a
 * slot must be filled by its Alloc helper before its Get or Set helper runs, and emptied last by
 * its Free helper. The rest pack four bytes into a code, return fixed answers for device colour
 * spaces, wrap release with an optional delete, and build JavaScript error messages.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading.Tasks;

internal partial class Module1
{
    /// <summary>
    /// Passes the exception_ptr to __ExceptionPtrDestroy as an untyped pointer; nothing else is
    /// done with it here.
    /// </summary>
    internal static unsafe void DestroyExceptionPtr(std.exception_ptr* exceptionPtr)
    {
        __ExceptionPtrDestroy((void* )exceptionPtr);
    }

    /// <summary>
    /// Reads the destination's first four bytes as an int and casts them to TType, so the type
    /// value must sit at offset zero. An int with no matching enum member still casts without error
    /// and comes back as that raw number.
    /// </summary>
    internal static unsafe global::CPdfDestination.TType GetDestinationType(CPdfDestination* destination)
    {
        return (global::CPdfDestination.TType )(*(int*) destination);
    }

    /// <summary>
    /// Reinterprets the buffer as a StringBufferHandle before releasing it, so both types must
    /// share the same layout at their start.
    /// </summary>
    internal static unsafe void ReleaseStringBuffer(CPdfStringBuffer* buffer)
    {
        StringBufferHandle_Release((StringBufferHandle* )buffer);
    }

    /// <summary>
    /// Packs four bytes with b0 in the top byte and b3 in the bottom one. For 0x12, 0x34, 0x56,
    /// 0x78 the steps give 0x12, then 0x1234, 0x123456 and finally 0x12345678. Casting b0 to uint
    /// first keeps the arithmetic unsigned, so a top byte of 0x80 or more gives a large positive
    /// value and never a negative one. Three 8-bit shifts move b0 by 24 bits in total, so nothing
    /// is lost off the top.
    /// </summary>
    internal static uint ComposeFourCC1(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint )b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }

    /// <summary>
    /// The U1 marshalling sends the bool to native callers as a single byte. The argument is never
    /// read, and the answer is false for every colour space, null included.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsColorSpaceUnsupported(CPdfColorSpace* colorSpace)
    {
        return false;
    }

    internal static unsafe int GetColorSpacePatternError(CPdfColorSpace* colorSpace, CPdfPattern* pattern)
    {
        return -989;
    }

    /// <summary>
    /// Device gray has one component. The pointer is not dereferenced, so the same count comes back
    /// for any instance.
    /// </summary>
    internal static unsafe ulong GetDeviceGrayComponentCount(CPdfDeviceGray* deviceGray)
    {
        return (ulong)1L;
    }

    /// <summary>
    /// Reports no inversion for every component index, including indexes past the single gray
    /// component.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDeviceGrayDecodeInverted(CPdfDeviceGray* deviceGray, uint component)
    {
        return false;
    }

    /// <summary>
    /// Writes the fixed range 0 to 255 into both outputs whatever component or bpc is, so a 1-bit
    /// image gets the same range as an 8-bit one. It then returns 0. min and max must point at
    /// writable ints, because they are written without a null check.
    /// </summary>
    internal static unsafe int GetDeviceGrayDecodeRange(CPdfDeviceGray* deviceGray, uint component, uint bpc, int* min, int* max)
    {
        *min = 0;
        *max = (int )byte.MaxValue;
        return 0;
    }

    /// <summary>
    /// Always three components. As with the gray variant, the pointer is not read.
    /// </summary>
    internal static unsafe ulong GetDeviceRgbComponentCount(CPdfDeviceRGB* deviceRgb)
    {
        return (ulong)3L;
    }

    /// <summary>
    /// Returns false for every component index, 0 through 2 and beyond.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDeviceRgbDecodeInverted(CPdfDeviceRGB* deviceRgb, uint component)
    {
        return false;
    }

    /// <summary>
    /// Fills the same fixed 0 to 255 range as GetDeviceGrayDecodeRange for every component and
    /// bits-per-component value, then returns 0.
    /// </summary>
    internal static unsafe int GetDeviceRgbDecodeRange(CPdfDeviceRGB* deviceRgb, uint component, uint bpc, int* min, int* max)
    {
        *min = 0;
        *max = (int )byte.MaxValue;
        return 0;
    }

    /// <summary>
    /// Stores the quality as the first int of the options block with no range check, so any int,
    /// negative or large, goes through unchanged.
    /// </summary>
    internal static unsafe void SetJpegQuality(CPdfCompressionOptions* options, int jpegQuality)
    {
        *(int*) options = jpegQuality;
    }

    /// <summary>
    /// Every Get…Pointer and Get…Target reader in this class follows this pattern. It reinterprets
    /// the handle's first eight bytes as the target pointer and returns it without copying, so a
    /// zeroed handle yields null.
    /// </summary>
    internal static unsafe CPdfAction* GetActionPointer(ActionHandle* handle)
    {
        return (CPdfAction* )(*(long*) handle);
    }

    /// <summary>
    /// Zeroes the slot without releasing the action it pointed to, so the caller must already own
    /// or have freed that object. The handle is returned so the call can be chained.
    /// </summary>
    internal static unsafe ActionHandle* ResetActionHandle(ActionHandle* handle)
    {
        *(long*) handle = 0L;
        return handle;
    }

    internal static unsafe CPdfFileSpecification* GetFileSpecificationPointer(FileSpecHandle* handle)
    {
        return (CPdfFileSpecification* )(*(long*) handle);
    }

    /// <summary>
    /// Reads the same slot as GetFileSpecificationPointer and returns the identical pointer.
    /// </summary>
    internal static unsafe CPdfFileSpecification* GetFileSpecificationTarget(FileSpecHandle* handle)
    {
        return (CPdfFileSpecification* )(*(long*) handle);
    }

    /// <summary>
    /// The stored address is read as an unsigned value so that the zero test can spot a handle that
    /// never received a block. The slot still holds the old address after free, so the caller must
    /// clear or drop the handle before any second call.
    /// </summary>
    internal static unsafe void FreeNativeBlock(NativeBufferHandle* handle)
    {
        ulong block = (ulong )(*(long*) handle);
        if (block == 0UL)
        {
            return;
        }

        free(block);
    }

    /// <summary>
    /// Forwards both handles to CompareCaseSensitive and returns its result unchanged.
    /// </summary>
    internal static unsafe int CompareCaseSensitiveText(TextHandle* first, TextHandle* second)
    {
        return CompareCaseSensitive(first, second);
    }

    /// <summary>
    /// Returns the raw stored address. The characters are not copied and stay owned by whatever
    /// filled the handle.
    /// </summary>
    internal static unsafe sbyte* GetNativeCharPointer(NativeStringHandle* handle)
    {
        return (sbyte* )(*(long*) handle);
    }

    /// <summary>
    /// Returns a pointer to the smaller value rather than the value, so callers can write through
    /// the result. On a tie, or when either value is NaN (every comparison with NaN is false),
    /// second is returned. For 2.0 and 2.0 the result is second.
    /// </summary>
    internal static unsafe double* MinDoublePointer(double* first, double* second)
    {
        double* smaller;
        if (*first < *second)
        {
            smaller = first;
        }
        else
        {
            smaller = second;
        }

        return smaller;
    }

    /// <summary>
    /// Mirror of MinDoublePointer: ties and NaN also pick second. For 5.0 and 3.0 the result is
    /// first.
    /// </summary>
    internal static unsafe double* MaxDoublePointer(double* first, double* second)
    {
        double* larger;
        if (*first > *second)
        {
            larger = first;
        }
        else
        {
            larger = second;
        }

        return larger;
    }

    /// <summary>
    /// Both values are loaded through long* and recast to ulong, so the comparison is unsigned. For
    /// 0xFFFFFFFFFFFFFFFF and 1, the value 1 is smaller and second is returned. Ties also return
    /// second.
    /// </summary>
    internal static unsafe ulong* MinUInt64Pointer(ulong* first, ulong* second)
    {
        ulong* smaller;
        if ((ulong )(*(long*) first) < (ulong )(*(long*) second))
        {
            smaller = first;
        }
        else
        {
            smaller = second;
        }

        return smaller;
    }

    /// <summary>
    /// Same packing as ComposeFourCC1: b0 lands in the most significant byte and b3 in the least.
    /// </summary>
    internal static uint ComposeFourCC2(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint )b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }

    /// <summary>
    /// Runs CPdfActionSequence_Destruct on the sequence first. Bit 0 of flags then also frees its 24-byte block. The
    /// returned pointer is dangling when that bit was set.
    /// </summary>
    internal static unsafe void* ReleaseActionSequence(CPdfActionSequence* sequence, uint flags)
    {
        // The destructor runs before any delete, so it still sees live memory.
        CPdfActionSequence_Destruct(sequence);
        // Only bit 0 is tested: flags 2 leaves the block allocated, while flags 3 frees it.
        if ((flags & 1U) != 0U)
        {
            delete((void* )sequence, (ulong )24L);
        }

        return sequence;
    }

    /// <summary>
    /// Returns the address of an 8-byte action pointer slot, not the action itself. A base of
    /// 0x1000 and position 3 give 0x1018. Nothing checks that position stays inside the allocated
    /// block.
    /// </summary>
    internal static unsafe CPdfAction** GetActionSlot(ActionSlotArray* array, ulong position)
    {
        return (CPdfAction** )(position * 8UL + ((ulong )(*(long*) array)));
    }

    /// <summary>
    /// Frees only the pointer array; the actions its slots point to are not released here. The slot
    /// keeps its old address afterwards.
    /// </summary>
    internal static unsafe void FreeActionSlotArray(ActionSlotArray* array)
    {
        ulong block = (ulong )(*(long*) array);
        if (block == 0UL)
        {
            return;
        }

        free(block);
    }

    /// <summary>
    /// Computes the same address as GetActionSlot.
    /// </summary>
    internal static unsafe CPdfAction** GetActionSlotAt(ActionSlotArray* array, ulong position)
    {
        return (CPdfAction** )(position * 8UL + ((ulong )(*(long*) array)));
    }

    /// <summary>
    /// Reinterprets the buffer as an AsciiStringBufferHandle, so the two types must share their
    /// leading layout.
    /// </summary>
    internal static unsafe void ReleaseAsciiStringBuffer(CPdfAsciiStringBuffer* buffer)
    {
        AsciiStringBufferHandle_Release((AsciiStringBufferHandle* )buffer);
    }

    /// <summary>
    /// Zeroes only the first four bytes; later fields keep their values. IsObjectIdentifierSet
    /// reads those same four bytes, so it reports false right after this call.
    /// </summary>
    internal static unsafe CPdfObjectIdentifier* ClearObjectIdentifier(CPdfObjectIdentifier* identifier)
    {
        *(int*) identifier = 0;
        return identifier;
    }

    /// <summary>
    /// True exactly when the leading int is nonzero. An identifier whose first int is 0 counts as
    /// unset whatever its other bytes hold.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsObjectIdentifierSet(CPdfObjectIdentifier* identifier)
    {
        int isSet;
        if (*(int*) identifier == 0)
        {
            isSet = 0;
        }
        else
        {
            isSet = 1;
        }

        return isSet != 0;
    }

    /// <summary>
    /// Returns the same address typed as a point, so the point views the rect's leading bytes. No
    /// copy is made, and writes through the result change the rect.
    /// </summary>
    internal static unsafe global::CPdfPoint* RectToPoint(CPdfRect* rect)
    {
        return (global::CPdfPoint* )rect;
    }

    /// <summary>
    /// Reads the double stored at offset zero of the rect.
    /// </summary>
    internal static unsafe double GetRectLeft(CPdfRect* rect)
    {
        return *(double*) rect;
    }

    /// <summary>
    /// Passes mask to CPdfFormField_GetMaskedFlags and compares the result against mask itself, so
    /// the answer is true only when the two are equal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasFormFieldFlag(CPdfFormField* field, int mask)
    {
        return CPdfFormField_GetMaskedFlags(field, mask) == mask;
    }

    /// <summary>
    /// The indirect object is not touched; only the parser is stopped, with status -999.
    /// </summary>
    internal static unsafe void FailIndirectObjectParse(CPdfIndirectObject* indirectObject, CPdfParser* parser)
    {
        CPdfParser_StopWithError(parser, -999);
    }

    /// <summary>
    /// Does exactly what FailIndirectObjectParse does.
    /// </summary>
    internal static unsafe void FailIndirectObjectParseCopy(CPdfIndirectObject* indirectObject, CPdfParser* parser)
    {
        CPdfParser_StopWithError(parser, -999);
    }

    /// <summary>
    /// Same four-byte packing as ComposeFourCC1.
    /// </summary>
    internal static uint ComposeFourCC3(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint )b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }

    /// <summary>
    /// Casting to HandleWrapper lets one release routine serve this handle and the core, Dv and
    /// plain wrapper handles below.
    /// </summary>
    internal static unsafe void ReleaseTextSegment(TextSegmentHandle* segment)
    {
        HandleWrapper_Release((HandleWrapper* )segment);
    }

    internal static unsafe void ReleaseCoreHandle(CoreHandle* handle)
    {
        HandleWrapper_Release((HandleWrapper* )handle);
    }

    internal static unsafe void ReleaseDvHandle(DvHandle* handle)
    {
        HandleWrapper_Release((HandleWrapper* )handle);
    }

    internal static unsafe CPdfAnnotation* GetAnnotationPointer(AnnotationHandle* handle)
    {
        return (CPdfAnnotation* )(*(long*) handle);
    }

    /// <summary>
    /// Zeroes the slot without releasing the annotation, so ownership must already lie elsewhere.
    /// </summary>
    internal static unsafe AnnotationHandle* ClearAnnotationPointer(AnnotationHandle* handle)
    {
        *(long*) handle = 0L;
        return handle;
    }

    internal static unsafe CPdfFormField* GetFormFieldPointer(FormFieldHandle* handle)
    {
        return (CPdfFormField* )(*(long*) handle);
    }

    internal static unsafe CPdfFormField* GetFormFieldTarget(FormFieldHandle* handle)
    {
        return (CPdfFormField* )(*(long*) handle);
    }

    /// <summary>
    /// Zeroes the stored field pointer; the field itself is not released.
    /// </summary>
    internal static unsafe FormFieldHandle* ClearFormFieldPointer(FormFieldHandle* handle)
    {
        *(long*) handle = 0L;
        return handle;
    }

    /// <summary>
    /// Quadrilateral entries are 64 bytes apart, so base 0x2000 with position 2 lands at 0x2080.
    /// The position is not range-checked.
    /// </summary>
    internal static unsafe CPdfQuadrilateral* GetQuadrilateralAt(QuadrilateralArray* array, ulong position)
    {
        return (CPdfQuadrilateral* )(position * 64UL + ((ulong )(*(long*) array)));
    }

    /// <summary>
    /// Frees the quadrilateral block only when its address is nonzero, and leaves the slot
    /// unchanged.
    /// </summary>
    internal static unsafe void FreeQuadrilateralArray(QuadrilateralArray* array)
    {
        ulong block = (ulong )(*(long*) array);
        if (block == 0UL)
        {
            return;
        }

        free(block);
    }

    /// <summary>
    /// Reads the ObjectHandle slot as a PendingNodeHandle pointer; ClearObjectHandle zeroes that
    /// same slot.
    /// </summary>
    internal static unsafe PendingNodeHandle* GetPendingNodePointer(ObjectHandle* handle)
    {
        return (PendingNodeHandle* )(*(long*) handle);
    }

    internal static unsafe ObjectHandle* ClearObjectHandle(ObjectHandle* handle)
    {
        *(long*) handle = 0L;
        return handle;
    }

    /// <summary>
    /// Doubles are 8 bytes apart, so position 4 lands 32 bytes past the base. There is no bounds
    /// check.
    /// </summary>
    internal static unsafe double* GetDoubleAt(DoubleArray* array, ulong position)
    {
        return (double* )(position * 8UL + ((ulong )(*(long*) array)));
    }

    /// <summary>
    /// Same address as GetDoubleAt with position 0.
    /// </summary>
    internal static unsafe double* GetDoubleArrayPointer(DoubleArray* array)
    {
        return (double* )(*(long*) array);
    }

    /// <summary>
    /// Same free-if-nonzero rule as FreeNativeBlock; the slot is not cleared afterwards.
    /// </summary>
    internal static unsafe void FreeDoubleArray(DoubleArray* array)
    {
        ulong block = (ulong )(*(long*) array);
        if (block == 0UL)
        {
            return;
        }

        free(block);
    }

    internal static unsafe CPdfObject* GetObjectPointer(ObjectHandle2* handle)
    {
        return (CPdfObject* )(*(long*) handle);
    }

    internal static unsafe CPdfObject* GetObjectTarget(ObjectHandle2* handle)
    {
        return (CPdfObject* )(*(long*) handle);
    }

    /// <summary>
    /// Zeroes the object pointer without releasing the object.
    /// </summary>
    internal static unsafe ObjectHandle2* ClearObjectPointer(ObjectHandle2* handle)
    {
        *(long*) handle = 0L;
        return handle;
    }

    /// <summary>
    /// Frees the Fw array block when nonzero. The AsciiStringBufferHandle pointers in its slots are
    /// not released here.
    /// </summary>
    internal static unsafe void FreeFwArray(FwArray* array)
    {
        ulong block = (ulong )(*(long*) array);
        if (block == 0UL)
        {
            return;
        }

        free(block);
    }

    internal static unsafe FileSpecHandle* ClearFileSpecPointer(FileSpecHandle* handle)
    {
        *(long*) handle = 0L;
        return handle;
    }

    /// <summary>
    /// Releases the wrapper directly, with no cast needed.
    /// </summary>
    internal static unsafe void ReleaseHandleWrapper(HandleWrapper* wrapper)
    {
        HandleWrapper_Release(wrapper);
    }

    /// <summary>
    /// Frees the identifier array block when nonzero and leaves the slot unchanged.
    /// </summary>
    internal static unsafe void FreeObjectIdentifierArray(ObjectIdentifierArray* array)
    {
        ulong block = (ulong )(*(long*) array);
        if (block == 0UL)
        {
            return;
        }

        free(block);
    }

    /// <summary>
    /// Identical to GetNativeCharPointer.
    /// </summary>
    internal static unsafe sbyte* GetNativeStringPointer(NativeStringHandle* handle)
    {
        return (sbyte* )(*(long*) handle);
    }

    /// <summary>
    /// Frees the string's block when nonzero. Afterwards GetNativeStringPointer on the same handle
    /// still returns the freed address until the slot is zeroed.
    /// </summary>
    internal static unsafe void FreeNativeString(NativeStringHandle* handle)
    {
        ulong block = (ulong )(*(long*) handle);
        if (block == 0UL)
        {
            return;
        }

        free(block);
    }

    /// <summary>
    /// Same 64-byte stride as GetQuadrilateralAt.
    /// </summary>
    internal static unsafe CPdfQuadrilateral* GetQuadrilateralEntry(QuadrilateralArray* array, ulong position)
    {
        return (CPdfQuadrilateral* )(position * 64UL + ((ulong )(*(long*) array)));
    }

    /// <summary>
    /// Same 8-byte stride as GetDoubleAt.
    /// </summary>
    internal static unsafe double* GetDoubleEntry(DoubleArray* array, ulong position)
    {
        return (double* )(position * 8UL + ((ulong )(*(long*) array)));
    }

    /// <summary>
    /// Returns the address of a slot holding an AsciiStringBufferHandle pointer, so the caller can
    /// read or replace the pointer. Slots are 8 bytes apart.
    /// </summary>
    internal static unsafe AsciiStringBufferHandle** GetFwSlot(FwArray* array, ulong position)
    {
        return (AsciiStringBufferHandle** )(position * 8UL + ((ulong )(*(long*) array)));
    }

    internal static unsafe AsciiStringBufferHandle** GetFwSlotAlt(FwArray* array, ulong position)
    {
        return (AsciiStringBufferHandle** )(position * 8UL + ((ulong )(*(long*) array)));
    }

    /// <summary>
    /// Same four-byte packing as ComposeFourCC1.
    /// </summary>
    internal static uint ComposeFourCC4(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint )b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }

    internal static unsafe CPdfCertificateImpl* GetCertificatePointer(CertificateHandle* handle)
    {
        return (CPdfCertificateImpl* )(*(long*) handle);
    }

    internal static unsafe CPdfCertificateImpl* GetCertificateTarget(CertificateHandle* handle)
    {
        return (CPdfCertificateImpl* )(*(long*) handle);
    }

    /// <summary>
    /// Zeroes the certificate pointer without releasing the certificate.
    /// </summary>
    internal static unsafe CertificateHandle* ClearCertificatePointer(CertificateHandle* handle)
    {
        *(long*) handle = 0L;
        return handle;
    }

    /// <summary>
    /// Rebuilds the GCHandle from the IntPtr in the slot and casts its Target. An empty target left
    /// by AllocCertificateStoreHandle comes back as null, and a target of another type throws
    /// InvalidCastException. FromIntPtr throws InvalidOperationException when the slot is zero, so
    /// the slot must hold a live handle.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe PDF.CertificateStore GetCertificateStore(PathSpec* handle)
    {
        return (PDF.CertificateStore )GCHandle.FromIntPtr(new IntPtr(*(long*) handle)).Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe PathSpec* SetCertificateStore(PathSpec* handle, PDF.CertificateStore store)
    {
        // GCHandle is a struct, but setting Target on this local copy updates the runtime's handle
        // entry. Every later FromIntPtr on the same slot sees the new store.
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(long*) handle));
        gcHandle.Target = store;
        return handle;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeCertificateStoreHandle(PathSpec* handle)
    {
        // Freeing the handle lets its target be collected. The slot is then zeroed, so Get and Set
        // fail until AllocCertificateStoreHandle fills it again.
        GCHandle.FromIntPtr(new IntPtr(*(long*) handle)).Free();
        *(long*) handle = 0L;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe PathSpec* AllocCertificateStoreHandle(PathSpec* handle)
    {
        // Allocates a strong handle with no target yet; SetCertificateStore supplies the target
        // later. Each Alloc needs exactly one matching Free, or the handle stays allocated and
        // pins whatever target it holds.
        nint handleValue = (nint )GCHandle.Alloc(null);
        *(long*) handle = (long )handleValue;
        return handle;
    }

    /// <summary>
    /// The cast is to ValueType, so a boxed struct target comes back still boxed, and an empty
    /// target comes back as null.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe ValueType GetValueTypeHandle(PageUnit* handle)
    {
        return (ValueType )GCHandle.FromIntPtr(new IntPtr(*(long*) handle)).Target;
    }

    /// <summary>
    /// Same four-byte packing as ComposeFourCC1.
    /// </summary>
    internal static uint ComposeFourCC5(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint )b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }

    internal static uint ComposeFourCC6(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint )b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }

    /// <summary>
    /// Frees the Fu array block when nonzero. The StringBufferHandle pointers stored in its slots
    /// are not released here.
    /// </summary>
    internal static unsafe void FreeFuArray(FuArray* array)
    {
        ulong block = (ulong )(*(long*) array);
        if (block == 0UL)
        {
            return;
        }

        free(block);
    }

    internal static unsafe CPdfDocumentInfo* GetDocumentInfoPointer(DocumentInfoHandle* handle)
    {
        return (CPdfDocumentInfo* )(*(long*) handle);
    }

    /// <summary>
    /// Zeroes the document info pointer without releasing it.
    /// </summary>
    internal static unsafe DocumentInfoHandle* ClearDocumentInfoPointer(DocumentInfoHandle* handle)
    {
        *(long*) handle = 0L;
        return handle;
    }

    /// <summary>
    /// Reads the same kind of slot that FreeNativeBlock frees, typed as 16-bit units.
    /// </summary>
    internal static unsafe ushort* GetUshortPointer(NativeBufferHandle* handle)
    {
        return (ushort* )(*(long*) handle);
    }

    /// <summary>
    /// 8-byte slots of StringBufferHandle pointers. GetStringBufferSlotAlt and GetStringBufferEntry
    /// compute the same address.
    /// </summary>
    internal static unsafe StringBufferHandle** GetStringBufferSlot(FuArray* array, ulong position)
    {
        return (StringBufferHandle** )(position * 8UL + ((ulong )(*(long*) array)));
    }

    internal static unsafe StringBufferHandle** GetStringBufferSlotAlt(FuArray* array, ulong position)
    {
        return (StringBufferHandle** )(position * 8UL + ((ulong )(*(long*) array)));
    }

    internal static unsafe StringBufferHandle** GetStringBufferEntry(FuArray* array, ulong position)
    {
        return (StringBufferHandle** )(position * 8UL + ((ulong )(*(long*) array)));
    }

    internal static uint ComposeFourCC7(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint )b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }

    internal static unsafe CPdfWidgetAnnotation* GetWidgetAnnotationPointer(WidgetAnnotationHandle* handle)
    {
        return (CPdfWidgetAnnotation* )(*(long*) handle);
    }

    internal static unsafe CPdfWidgetAnnotation* GetWidgetAnnotationTarget(WidgetAnnotationHandle* handle)
    {
        return (CPdfWidgetAnnotation* )(*(long*) handle);
    }

    /// <summary>
    /// Zeroes the widget pointer; the widget itself is untouched.
    /// </summary>
    internal static unsafe WidgetAnnotationHandle* ClearWidgetAnnotationPointer(WidgetAnnotationHandle* handle)
    {
        *(long*) handle = 0L;
        return handle;
    }

    /// <summary>
    /// Same GCHandle lookup as GetCertificateStore, cast to PDF.Event. It throws on a zero slot or
    /// on a target of another type.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe PDF.Event GetEventTarget(QueueJob* handle)
    {
        return (PDF.Event )GCHandle.FromIntPtr(new IntPtr(*(long*) handle)).Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe QueueJob* SetEventTarget(QueueJob* handle, PDF.Event target)
    {
        // As in SetCertificateStore, the Target assignment reaches the shared handle entry even
        // though gcHandle is a local copy.
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(long*) handle));
        gcHandle.Target = target;
        return handle;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeEventTargetHandle(QueueJob* handle)
    {
        // Frees the event's handle and then zeroes the slot, so a repeat call fails rather than
        // freeing a reused entry.
        GCHandle.FromIntPtr(new IntPtr(*(long*) handle)).Free();
        *(long*) handle = 0L;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe QueueJob* AllocEventTargetHandle(QueueJob* handle)
    {
        // Starts with an empty target; SetEventTarget must run before GetEventTarget can return an
        // event.
        nint handleValue = (nint )GCHandle.Alloc(null);
        *(long*) handle = (long )handleValue;
        return handle;
    }

    internal static unsafe CPdfEvent* GetEventPointer(EventHandle* handle)
    {
        return (CPdfEvent* )(*(long*) handle);
    }

    /// <summary>
    /// Zeroes the event pointer without releasing the event.
    /// </summary>
    internal static unsafe EventHandle* ClearEventPointer(EventHandle* handle)
    {
        *(long*) handle = 0L;
        return handle;
    }

    /// <summary>
    /// Same four-byte packing as ComposeFourCC1.
    /// </summary>
    internal static uint ComposeFourCC8(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint )b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }

    internal static uint ComposeFourCC9(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint )b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }

    internal static uint ComposeFourCC10(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint )b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }

    internal static unsafe int SignDigestWithPrivateKey(CPdfPrivateKeyImpl* privateKey, DataBufferHandle* data, CPdfSignatureCapabilities.TDigestAlgorithm digestAlgorithm, CPdfHash* signedHash, IPdfCancellationSignal* cancellationSignal)
    {
        return -989;
    }

    internal static unsafe IPdfRefObject* GetRefObjectPointer(RefObjectHandle* handle)
    {
        return (IPdfRefObject* )(*(long*) handle);
    }

    /// <summary>
    /// Zeroes the ref-object pointer; no release call is made on the object.
    /// </summary>
    internal static unsafe RefObjectHandle* ClearRefObjectPointer(RefObjectHandle* handle)
    {
        *(long*) handle = 0L;
        return handle;
    }

    internal static unsafe CPdfPrivateKeyImpl* GetPrivateKeyPointer(PrivateKeyHandle* handle)
    {
        return (CPdfPrivateKeyImpl* )(*(long*) handle);
    }

    internal static unsafe CPdfPrivateKeyImpl* GetPrivateKeyTarget(PrivateKeyHandle* handle)
    {
        return (CPdfPrivateKeyImpl* )(*(long*) handle);
    }

    /// <summary>
    /// Same slot and result as GetPrivateKeyPointer and GetPrivateKeyTarget.
    /// </summary>
    internal static unsafe CPdfPrivateKeyImpl* GetPrivateKeyHandle(PrivateKeyHandle* handle)
    {
        return (CPdfPrivateKeyImpl* )(*(long*) handle);
    }

    /// <summary>
    /// Stores the new pointer without releasing the one already there, so the caller keeps
    /// responsibility for both.
    /// </summary>
    internal static unsafe PrivateKeyHandle* SetPrivateKeyPointer(PrivateKeyHandle* handle, CPdfPrivateKeyImpl* privateKey)
    {
        *(long*) handle = (long )privateKey;
        return handle;
    }

    internal static unsafe PrivateKeyHandle* ResetPrivateKeyPointer(PrivateKeyHandle* handle)
    {
        *(long*) handle = 0L;
        return handle;
    }

    /// <summary>
    /// Frees the signature block when nonzero; the slot keeps the old address.
    /// </summary>
    internal static unsafe void FreeSignatureBuffer(SignatureBufferHandle* handle)
    {
        ulong block = (ulong )(*(long*) handle);
        if (block == 0UL)
        {
            return;
        }

        free(block);
    }

    internal static unsafe CPdfCertificateImpl* GetCertificateHandle(CertificateHandle* handle)
    {
        return (CPdfCertificateImpl* )(*(long*) handle);
    }

    /// <summary>
    /// Casts the handle target to the ISigner interface. A target that does not implement it throws
    /// InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe PDF.ISigner GetSignerTarget(QuerySlot* handle)
    {
        return (PDF.ISigner )GCHandle.FromIntPtr(new IntPtr(*(long*) handle)).Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe QuerySlot* SetSignerTarget(QuerySlot* handle, PDF.ISigner signer)
    {
        // Replaces the signer in the shared handle entry. Earlier readers of the slot see the new
        // signer on their next lookup.
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(long*) handle));
        gcHandle.Target = signer;
        return handle;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeSignerHandle(QuerySlot* handle)
    {
        // Frees the signer handle and zeroes the slot, in that order, so the IntPtr is still valid
        // when it is freed.
        GCHandle.FromIntPtr(new IntPtr(*(long*) handle)).Free();
        *(long*) handle = 0L;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe QuerySlot* AllocSignerHandle(QuerySlot* handle)
    {
        // Allocates an empty strong handle; SetSignerTarget supplies the signer.
        nint handleValue = (nint )GCHandle.Alloc(null);
        *(long*) handle = (long )handleValue;
        return handle;
    }

    /// <summary>
    /// Reads the slot's handle target as a Task. Null comes back when nothing has been assigned.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe Task GetTaskTarget(QuotaTicket* handle)
    {
        return (Task )GCHandle.FromIntPtr(new IntPtr(*(long*) handle)).Target;
    }

    internal static unsafe CPdfSigningInfo* GetSigningInfoPointer(SigningInfoHandle* handle)
    {
        return (CPdfSigningInfo* )(*(long*) handle);
    }

    internal static unsafe CPdfSigningInfo* GetSigningInfoTarget(SigningInfoHandle* handle)
    {
        return (CPdfSigningInfo* )(*(long*) handle);
    }

    internal static unsafe CPdfSigningInfo* GetSigningInfoHandle(SigningInfoHandle* handle)
    {
        return (CPdfSigningInfo* )(*(long*) handle);
    }

    /// <summary>
    /// Overwrites the stored signing info pointer without releasing the previous one.
    /// </summary>
    internal static unsafe SigningInfoHandle* SetSigningInfoPointer(SigningInfoHandle* handle, CPdfSigningInfo* signingInfo)
    {
        *(long*) handle = (long )signingInfo;
        return handle;
    }

    /// <summary>
    /// Zeroes the slot; the signing info is not released.
    /// </summary>
    internal static unsafe SigningInfoHandle* ResetSigningInfoPointer(SigningInfoHandle* handle)
    {
        *(long*) handle = 0L;
        return handle;
    }

    internal static unsafe CPdfFormField* GetFormFieldHandle(FormFieldHandle* handle)
    {
        return (CPdfFormField* )(*(long*) handle);
    }

    /// <summary>
    /// Identifiers are 8 bytes apart, so position 5 lands 40 bytes past the base.
    /// </summary>
    internal static unsafe CPdfObjectIdentifier* GetObjectIdentifierAt(ObjectIdentifierArray* array, ulong position)
    {
        return (CPdfObjectIdentifier* )(position * 8UL + ((ulong )(*(long*) array)));
    }

    /// <summary>
    /// Returns the address of an 8-byte FormFieldHandle inside the array, not the field itself.
    /// GetFormFieldPointer on that address yields the field.
    /// </summary>
    internal static unsafe FormFieldHandle* GetFormFieldAt(FormFieldArray* array, ulong position)
    {
        return (FormFieldHandle* )(position * 8UL + ((ulong )(*(long*) array)));
    }

    internal static unsafe CPdfSignature* GetSignaturePointer(SignatureHandle* handle)
    {
        return (CPdfSignature* )(*(long*) handle);
    }

    internal static unsafe CPdfSignature* GetSignatureTarget(SignatureHandle* handle)
    {
        return (CPdfSignature* )(*(long*) handle);
    }

    internal static unsafe SignatureHandle* ClearSignaturePointer(SignatureHandle* handle)
    {
        *(long*) handle = 0L;
        return handle;
    }

    internal static unsafe byte* GetByteBuffer(DataBufferHandle* handle)
    {
        return (byte* )(*(long*) handle);
    }

    /// <summary>
    /// Runs FormFieldHandle_Release first. Bit 0 of flags also frees the 8-byte handle block, which leaves the returned
    /// pointer dangling.
    /// </summary>
    internal static unsafe void* DisposeFormFieldHandle(FormFieldHandle* handle, uint flags)
    {
        // Release runs before delete, so it never touches freed memory.
        FormFieldHandle_Release(handle);
        if ((flags & 1U) != 0U)
        {
            delete((void* )handle, (ulong )8L);
        }

        return handle;
    }

    /// <summary>
    /// Same address as GetObjectIdentifierAt.
    /// </summary>
    internal static unsafe CPdfObjectIdentifier* GetObjectIdentifierEntry(ObjectIdentifierArray* array, ulong position)
    {
        return (CPdfObjectIdentifier* )(position * 8UL + ((ulong )(*(long*) array)));
    }

    /// <summary>
    /// Same address as GetFormFieldAt.
    /// </summary>
    internal static unsafe FormFieldHandle* GetFormFieldEntry(FormFieldArray* array, ulong position)
    {
        return (FormFieldHandle* )(position * 8UL + ((ulong )(*(long*) array)));
    }

    internal static unsafe AsciiStringBufferHandle** GetFwEntry(FwArray* array, ulong position)
    {
        return (AsciiStringBufferHandle** )(position * 8UL + ((ulong )(*(long*) array)));
    }

    /// <summary>
    /// Same four-byte packing as ComposeFourCC1.
    /// </summary>
    internal static uint ComposeFourCC11(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint )b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }

    /// <summary>
    /// Returns true for every handler without reading it.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsJsEventHandlerEnabled(CPdfJSEventHandler* handler)
    {
        return true;
    }

    /// <summary>
    /// Passes false for CPdfEventHandler_Create's fourth argument and forwards everything else unchanged.
    /// </summary>
    internal static unsafe int CreateEventHandlerDefault(PDF.Environment environment, CPdfDocument* document, [MarshalAs(UnmanagedType.U1)] bool postponeInitScripts, CPdfEventHandler** result)
    {
        return CPdfEventHandler_Create(environment, document, postponeInitScripts, false, result);
    }

    internal static unsafe int GetDocumentFromPath(CJSEventHandler* handler, ScriptHandle* path, CPdfDocument** result)
    {
        return -997;
    }

    internal static unsafe int GetDocumentForSize(CJSEventHandler* handler, double width, double height, CPdfDocument** result)
    {
        return -997;
    }

    internal static unsafe CPdfActionNamed* GetNamedActionPointer(NamedActionHandle* handle)
    {
        return (CPdfActionNamed* )(*(long*) handle);
    }

    /// <summary>
    /// Zeroes the named-action pointer without releasing it.
    /// </summary>
    internal static unsafe NamedActionHandle* ClearNamedActionPointer(NamedActionHandle* handle)
    {
        *(long*) handle = 0L;
        return handle;
    }

    internal static unsafe CJSEventHandler* GetJsEventHandlerPointer(JsEventHandlerHandle* handle)
    {
        return (CJSEventHandler* )(*(long*) handle);
    }

    internal static unsafe CJSEventHandler* GetJsEventHandlerTarget(JsEventHandlerHandle* handle)
    {
        return (CJSEventHandler* )(*(long*) handle);
    }

    /// <summary>
    /// Stores the handler pointer without releasing any previous one.
    /// </summary>
    internal static unsafe JsEventHandlerHandle* SetJsEventHandlerPointer(JsEventHandlerHandle* handle, CJSEventHandler* eventHandler)
    {
        *(long*) handle = (long )eventHandler;
        return handle;
    }

    /// <summary>
    /// Casts the handle target to PDF.Environment. With AllocEnvironmentHandle the target is set
    /// from the start, so this returns that environment until SetEnvironmentTarget replaces it.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe PDF.Environment GetEnvironmentTarget(QueryToken* handle)
    {
        return (PDF.Environment )GCHandle.FromIntPtr(new IntPtr(*(long*) handle)).Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe QueryToken* SetEnvironmentTarget(QueryToken* handle, PDF.Environment environment)
    {
        // Swaps the environment in the shared handle entry; the old one becomes collectable if
        // nothing else holds it.
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(long*) handle));
        gcHandle.Target = environment;
        return handle;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeEnvironmentHandle(QueryToken* handle)
    {
        // Frees the environment handle, then zeroes the slot.
        GCHandle.FromIntPtr(new IntPtr(*(long*) handle)).Free();
        *(long*) handle = 0L;
    }

    /// <summary>
    /// Unlike the other Alloc helpers, this one targets the environment at once, so no Set call is
    /// needed before Get.
    /// </summary>
    internal static unsafe QueryToken* AllocEnvironmentHandle(QueryToken* handle, PDF.Environment environment)
    {
        nint handleValue = (nint )GCHandle.Alloc(environment);
        *(long*) handle = (long )handleValue;
        return handle;
    }

    internal static unsafe CPdfJSValue* GetJsValuePointer(JsValueHandle* handle)
    {
        return (CPdfJSValue* )(*(long*) handle);
    }

    internal static unsafe CPdfJSValue* GetJsValueTarget(JsValueHandle* handle)
    {
        return (CPdfJSValue* )(*(long*) handle);
    }

    /// <summary>
    /// Zeroes the JS value pointer without releasing the value.
    /// </summary>
    internal static unsafe JsValueHandle* ClearJsValuePointer(JsValueHandle* handle)
    {
        *(long*) handle = 0L;
        return handle;
    }

    internal static unsafe IPdfSyncLock* GetSyncLockPointer(SyncLockHandle* handle)
    {
        return (IPdfSyncLock* )(*(long*) handle);
    }

    /// <summary>
    /// Zeroes the lock pointer; the lock object is not released or unlocked here.
    /// </summary>
    internal static unsafe SyncLockHandle* ClearSyncLockPointer(SyncLockHandle* handle)
    {
        *(long*) handle = 0L;
        return handle;
    }

    /// <summary>
    /// Same slot and result as GetEventPointer.
    /// </summary>
    internal static unsafe CPdfEvent* GetEventHandleTarget(EventHandle* handle)
    {
        return (CPdfEvent* )(*(long*) handle);
    }

    /// <summary>
    /// Runs EventHandle_Release, then frees the 8-byte block only when bit 0 of flags is set.
    /// </summary>
    internal static unsafe void* DisposeEventHandle(EventHandle* handle, uint flags)
    {
        // Release happens before the optional delete, so it operates on live memory.
        EventHandle_Release(handle);
        if ((flags & 1U) != 0U)
        {
            delete((void* )handle, (ulong )8L);
        }

        return handle;
    }

    /// <summary>
    /// Same four-byte packing as ComposeFourCC1.
    /// </summary>
    internal static uint ComposeFourCC12(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint )b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }

    internal static unsafe void ReleaseScript(ScriptHandle* script)
    {
    }

    /// <summary>
    /// Formats the enum's integer value, so errorCode 3 yields "JavaScript (JS) error code 3".
    /// </summary>
    internal static string GetJsErrorMessage(_JsErrorCode errorCode)
    {
        return string.Format("JavaScript (JS) error code {0}", (int )errorCode);
    }

    /// <summary>
    /// Only -980 gets fixed text. Any other code, for example -5, yields "JavaScript (PDF) error
    /// code -5".
    /// </summary>
    internal static string GetPdfJsErrorMessage(int errorCode)
    {
        if (errorCode == -980)
        {
            return "Security Restriction";
        }

        return string.Format("JavaScript (PDF) error code {0}", errorCode);
    }

    /// <summary>
    /// Reinterprets the argument list as an ArgumentListHandle for release, so the two must share
    /// their leading layout.
    /// </summary>
    internal static unsafe void ReleaseArgumentList(xfa.fc.ArgumentList* list)
    {
        ArgumentListHandle_Release((ArgumentListHandle* )list);
    }

    internal static unsafe CPdfJSValue* GetJsValueHandle(JsValueHandle* handle)
    {
        return (CPdfJSValue* )(*(long*) handle);
    }

    internal static unsafe xfa.Object* GetXfaObjectPointer(XfaObjectHandle* handle)
    {
        return (xfa.Object* )(*(long*) handle);
    }

    internal static unsafe xfa.Object* GetXfaObjectTarget(XfaObjectHandle* handle)
    {
        return (xfa.Object* )(*(long*) handle);
    }

    /// <summary>
    /// Zeroes the XFA object pointer without releasing it.
    /// </summary>
    internal static unsafe XfaObjectHandle* ClearXfaObjectPointer(XfaObjectHandle* handle)
    {
        *(long*) handle = 0L;
        return handle;
    }

    /// <summary>
    /// Runs JsValueHandle_Release, then frees the 8-byte handle only when bit 0 of flags is set.
    /// </summary>
    internal static unsafe void* DisposeJsValueHandle(JsValueHandle* handle, uint flags)
    {
        // Release runs before the optional delete frees the handle's own block.
        JsValueHandle_Release(handle);
        if ((flags & 1U) != 0U)
        {
            delete((void* )handle, (ulong )8L);
        }

        return handle;
    }

    /// <summary>
    /// Runs SxHandle_Release, then frees the 8-byte handle only when bit 0 of flags is set.
    /// </summary>
    internal static unsafe void* DisposeSxHandle(SxHandle* handle, uint flags)
    {
        // Same order as the other dispose helpers: release first, then delete only when bit 0 is
        // set.
        SxHandle_Release(handle);
        if ((flags & 1U) != 0U)
        {
            delete((void* )handle, (ulong )8L);
        }

        return handle;
    }

    /// <summary>
    /// Same four-byte packing as ComposeFourCC1.
    /// </summary>
    internal static uint ComposeFourCC13(byte b0, byte b1, byte b2, byte b3)
    {
        return (((uint )b0 << 8 | b1) << 8 | b2) << 8 | b3;
    }

    /// <summary>
    /// Both the Tj and Tk trees are cast to TreeHandle and released through the same routine.
    /// </summary>
    internal static unsafe void ReleaseTjTree(TjTreeHandle* tree)
    {
        TreeHandle_Release((TreeHandle* )tree);
    }

    internal static unsafe void ReleaseTkTree(TkTreeHandle* tree)
    {
        TreeHandle_Release((TreeHandle* )tree);
    }

    internal static unsafe CPdfSimpleObject* GetSimpleObjectPointer(SimpleObjectHandle* handle)
    {
        return (CPdfSimpleObject* )(*(long*) handle);
    }

    internal static unsafe CPdfSimpleObject* GetSimpleObjectTarget(SimpleObjectHandle* handle)
    {
        return (CPdfSimpleObject* )(*(long*) handle);
    }

    /// <summary>
    /// Overwrites the stored pointer; any object it held before is not released.
    /// </summary>
    internal static unsafe SimpleObjectHandle* SetSimpleObjectPointer(SimpleObjectHandle* handle, CPdfSimpleObject* simpleObject)
    {
        *(long*) handle = (long )simpleObject;
        return handle;
    }

    internal static unsafe CPdfFileSpecification* GetFileSpecHandle(FileSpecHandle* handle)
    {
        return (CPdfFileSpecification* )(*(long*) handle);
    }

    /// <summary>
    /// Copies the 8-byte node pointer from iterator to cursor. Both then refer to the same node,
    /// but advancing one later leaves the other where it was.
    /// </summary>
    internal static unsafe TreeHandle.TreeCursorHandle* CopyTreeIterator(TreeHandle.TreeIteratorHandle* source, TreeHandle.TreeCursorHandle* target)
    {
        *(long*) target = *(long*) source;
        return target;
    }

    /// <summary>
    /// Returns the node the cursor holds, which is zero when it was copied from an iterator fresh
    /// from InitTreeIterator.
    /// </summary>
    internal static unsafe TreeNodeHandle* GetTreeIteratorNode(TreeHandle.TreeCursorHandle* cursor)
    {
        return (TreeNodeHandle* )(*(long*) cursor);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreTreeIteratorsEqual(TreeHandle.TreeCursorHandle* cursor, TreeHandle.TreeCursorHandle* other)
    {
        int differ;
        if (*(long*) cursor == *(long*) other)
        {
            differ = 0;
        }
        else
        {
            differ = 1;
        }

        return differ != 0;
    }

    /// <summary>
    /// Moves one node forward through GetNextTreeNode whatever step says; step is never read.
    /// </summary>
    internal static unsafe TreeHandle.TreeCursorHandle* AdvanceTreeIterator(TreeHandle.TreeCursorHandle* cursor, int step)
    {
        *(long*) cursor = GetNextTreeNode(*(long*) cursor);
        return cursor;
    }

    internal static unsafe CPdfNameDictionary* GetNameDictionaryPointer(NameDictionaryHandle* handle)
    {
        return (CPdfNameDictionary* )(*(long*) handle);
    }

    internal static unsafe CPdfNameDictionary* GetNameDictionaryTarget(NameDictionaryHandle* handle)
    {
        return (CPdfNameDictionary* )(*(long*) handle);
    }

    internal static unsafe NameDictionaryHandle* ClearNameDictionaryPointer(NameDictionaryHandle* handle)
    {
        *(long*) handle = 0L;
        return handle;
    }

    /// <summary>
    /// The handle holds the WeakReference, not the NameDictionary, so the reference object stays
    /// reachable while the dictionary it points to may already be collected.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe WeakReference<PDF.NameDictionary> GetNameDictionaryWeakRef(TupleUnit* handle)
    {
        return (WeakReference<PDF.NameDictionary> )GCHandle.FromIntPtr(new IntPtr(*(long*) handle)).Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe TupleUnit* SetNameDictionaryWeakRef(TupleUnit* handle, WeakReference<PDF.NameDictionary> reference)
    {
        // Replaces the weak reference in the shared handle entry for all later lookups on this
        // slot.
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(long*) handle));
        gcHandle.Target = reference;
        return handle;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeNameDictionaryHandle(TupleUnit* handle)
    {
        // Frees the handle, then zeroes the slot so stale lookups fail instead of reaching a
        // reused entry.
        GCHandle.FromIntPtr(new IntPtr(*(long*) handle)).Free();
        *(long*) handle = 0L;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe TupleUnit* AllocNameDictionaryHandle(TupleUnit* handle)
    {
        // Allocates an empty strong handle; SetNameDictionaryWeakRef must supply the WeakReference
        // before GetNameDictionaryWeakRef can return one.
        nint handleValue = (nint )GCHandle.Alloc(null);
        *(long*) handle = (long )handleValue;
        return handle;
    }

    /// <summary>
    /// Returns the first 8 bytes of the run-array handle as a TextRunHandle pointer.
    /// </summary>
    internal static unsafe TextRunHandle* GetTextRunPointer(TextRunArrayHandle* handle)
    {
        return (TextRunHandle* )(*(long*) handle);
    }

    /// <summary>
    /// Sets the iterator to the zero node. The tree argument is not read, so nothing links the
    /// iterator to a tree here.
    /// </summary>
    internal static unsafe TreeHandle.TreeIteratorHandle* InitTreeIterator(TreeHandle* tree, TreeHandle.TreeIteratorHandle* iterator)
    {
        *(long*) iterator = 0L;
        return iterator;
    }

    /// <summary>
    /// Passes the tree to TreeHandle_Release; the iterators and cursors above hold only node
    /// pointers and are not updated.
    /// </summary>
    internal static unsafe void ReleaseTreeNodes(TreeHandle* tree)
    {
        TreeHandle_Release(tree);
    }

    /// <summary>
    /// Stores node as the iterator's position. The tree argument is ignored, so the caller must
    /// supply a node that belongs to the intended tree.
    /// </summary>
    internal static unsafe TreeHandle.TreeIteratorHandle* SetTreeIteratorNode(TreeHandle.TreeIteratorHandle* iterator, TreeHandle* tree, TreeHandle.TNode* node)
    {
        *(long*) iterator = (long )node;
        return iterator;
    }

    /// <summary>
    /// Same as SetTreeIteratorNode, but for a cursor: the node pointer is written into its first 8
    /// bytes and the tree is unused.
    /// </summary>
    internal static unsafe TreeHandle.TreeCursorHandle* SetTreeCursorNode(TreeHandle.TreeCursorHandle* cursor, TreeHandle* tree, TreeHandle.TNode* node)
    {
        *(long*) cursor = (long )node;
        return cursor;
    }
}
