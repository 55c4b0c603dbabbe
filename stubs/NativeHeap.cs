// Stand-in for the SDK's native core: the native allocator and the registry that ties each native
// object (unmanaged memory) to the managed state that stands for it (PDFsharp objects underneath).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
    private sealed class NativeEntry
    {
        public object State;
        public int References = 1;
    }

    private static readonly object NativeLock = new object();
    private static readonly Dictionary<nint, NativeEntry> NativeStates = new Dictionary<nint, NativeEntry>();
    private static readonly Dictionary<object, nint> NativeByState = new Dictionary<object, nint>(ReferenceEqualityComparer.Instance);

    internal static unsafe void* @new(ulong size)
    {
        return NativeMemory.AllocZeroed((nuint)Math.Max(size, 16UL));
    }

    internal static unsafe void delete(void* pointer, ulong size)
    {
        if (pointer == null)
            return;
        lock (NativeLock)
        {
            if (NativeStates.Remove((nint)pointer, out NativeEntry entry))
                NativeByState.Remove(entry.State);
        }
        NativeMemory.Free(pointer);
    }

    internal static unsafe void delete(void* pointer, std.nothrow_t* tag)
    {
        delete(pointer, 0UL);
    }

    internal static unsafe void free(void* pointer)
    {
        delete(pointer, 0UL);
    }

    internal static unsafe void free(ulong pointer)
    {
        delete((void*)pointer, 0UL);
    }

    /// <summary>
    /// Registers state for memory that the caller allocated (the construct functions).
    /// </summary>
    internal static unsafe void Attach(void* pointer, object state)
    {
        lock (NativeLock)
        {
            NativeStates[(nint)pointer] = new NativeEntry { State = state };
            NativeByState[state] = (nint)pointer;
        }
    }

    /// <summary>
    /// The native object that stands for the state: the one already made for it, with one more
    /// reference, or a new one.
    /// </summary>
    internal static unsafe T* NativeOf<T>(object state) where T : unmanaged
    {
        if (state == null)
            return null;
        lock (NativeLock)
        {
            if (NativeByState.TryGetValue(state, out nint existing))
            {
                NativeStates[existing].References++;
                return (T*)existing;
            }
            void* pointer = @new(16UL);
            Attach(pointer, state);
            return (T*)pointer;
        }
    }

    /// <summary>
    /// Drops one reference of a native object made by NativeOf, freeing it with the last one.
    /// </summary>
    internal static unsafe void Release(void* pointer)
    {
        if (pointer == null)
            return;
        lock (NativeLock)
        {
            if (NativeStates.TryGetValue((nint)pointer, out NativeEntry entry) && --entry.References > 0)
                return;
        }
        delete(pointer, 0UL);
    }

    internal static unsafe S StateOf<S>(void* pointer) where S : class
    {
        if (pointer == null)
            return null;
        lock (NativeLock)
        {
            return NativeStates.TryGetValue((nint)pointer, out NativeEntry entry) ? entry.State as S : null;
        }
    }

    /// <summary>
    /// The native object of a state if one was made, else null.
    /// </summary>
    internal static unsafe T* FindNative<T>(object state) where T : unmanaged
    {
        lock (NativeLock)
        {
            return state != null && NativeByState.TryGetValue(state, out nint existing) ? (T*)existing : null;
        }
    }
}
