/*
 * Managed view of a 16-byte native exception pointer, whose Destroy hands it to the native destroy
 * routine.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using static Module1;

namespace std {

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct exception_ptr
{
    private long data;

    [SpecialName]
    public static unsafe void Destroy(exception_ptr* exceptionPtr)
    {
        __ExceptionPtrDestroy((void*)exceptionPtr);
    }
}
}
