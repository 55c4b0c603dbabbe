/*
 * Starts up and tears down a mixed managed and native module, and provides small pointer and
 * handle helpers used by the native core. LoadNativeModule counts the load in LoadedDomainCount
 * and runs the module initializer. If that fails, it undoes the count through HandleLoadFailure
 * and throws a ModuleLoadException carrying the message last stored by SetErrorMessage.
 * OnUnloadEvent does the matching decrement and tears down the default domain on the last unload.
 * Error messages and string builders sit behind GCHandles whose values are stored as 64-bit
 * integers in the first eight bytes of native structures, so each handle must be allocated before
 * it is read or set, and freed last. A reference-counted managed object serves as a lock and gates
 * the setup of the encoded at-exit function lists.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Threading;

internal partial class Module1
{
	/// <summary>
	/// Set to 1 by the first caller of OnUnloadEvent through Interlocked.Exchange, so later unload
	/// notifications skip the teardown; ResetExitGuard puts it back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int ExitGuard;

	[FixedAddressValueType]
	internal static Progress AppExitProgress;

	[FixedAddressValueType]
	internal static Progress ProcessExitProgress;

	/// <summary>
	/// OnUnloadEvent does nothing while this is 0; ResetLoadCount clears it.
	/// </summary>
	[FixedAddressValueType]
	internal static int UnloadEventsRegistered;

	[FixedAddressValueType]
	internal static bool IsInitialized;

	[FixedAddressValueType]
	internal static Progress ThreadExitProgress;

	[FixedAddressValueType]
	internal static Progress DomainExitProgress;

	/// <summary>
	/// End of the app-domain exit list; _initatexit_app_domain sets it equal to
	/// __onexitbegin_app_domain, which marks the list as empty.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitend_app_domain;

	[FixedAddressValueType]
	internal unsafe static void* ManagedHandleValue;

	/// <summary>
	/// Number of AddManagedHandleRef calls not yet matched by ReleaseManagedHandleRef; the lock
	/// object is freed when it drops to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int ManagedHandleRefCount;

	/// <summary>
	/// Capacity of the app-domain exit list in entries, 32, which matches the 256 bytes allocated
	/// for 8-byte function pointers.
	/// </summary>
	[FixedAddressValueType]
	internal static ulong __exit_list_size_app_domain;

	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// Windows API that turns a pointer into an encoded value; both exit-list starts are stored
	/// only in this encoded form.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* EncodePointer(void* pointer);

	[DllImport("msvcrt.dll", EntryPoint = "_cexit", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _cexit();

	/// <summary>
	/// Reads the GCHandle value from the first eight bytes of the structure, frees it, and zeroes
	/// the slot so the structure no longer holds the released handle; pairs with
	/// AllocStringBuilderHandle.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void FreeGcHandle(AdapterHandle* handle)
	{
		IntPtr handleValue = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handleValue;
		gcHandle.Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Indexes an array of 56-byte path elements whose base pointer sits in the first eight bytes
	/// of elements; position 3 gives base + 168. Position is not checked against any length, so
	/// callers must keep it inside the array.
	/// </summary>
	internal unsafe static CXpsGraphics.TPathElement* GetPathElementAt2(PathElementPointer* elements, ulong position)
	{
		return (CXpsGraphics.TPathElement*)((long)(position * 56UL) + *(long*)elements);
	}

	internal unsafe static CPdfObject* GetObjectPointer2(ObjectHandle2* handle)
	{
		return (CPdfObject*)(*(long*)handle);
	}

	/// <summary>
	/// Same addressing for 8-byte object pointer slots; position 5 gives base + 40.
	/// </summary>
	internal unsafe static CPdfObject** GetObjectSlotAt(ObjectSlotPointer* slots, ulong position)
	{
		return (CPdfObject**)((long)(position * 8UL) + *(long*)slots);
	}

	/// <summary>
	/// Same arithmetic as GetPathElementAt2.
	/// </summary>
	internal unsafe static CXpsGraphics.TPathElement* GetPathElementSlot(PathElementPointer* elements, ulong position)
	{
		return (CXpsGraphics.TPathElement*)((long)(position * 56UL) + *(long*)elements);
	}

	/// <summary>
	/// Same arithmetic as GetObjectSlotAt.
	/// </summary>
	internal unsafe static CPdfObject** GetObjectSlotAtIndex(ObjectSlotPointer* slots, ulong position)
	{
		return (CPdfObject**)((long)(position * 8UL) + *(long*)slots);
	}

	/// <summary>
	/// Placement-delete counterpart of PlacementNew; it frees nothing, because placement
	/// construction never owned the memory.
	/// </summary>
	internal unsafe static void delete(void* pointer, void* where, PlacementScope1.__clr_placement_new_t tag)
	{
	}

	/// <summary>
	/// Placement allocation: it ignores size and returns the caller's buffer unchanged, so the
	/// object is built in memory the caller already owns.
	/// </summary>
	internal unsafe static void* PlacementNew(ulong size, void* where, PlacementScope1.__clr_placement_new_t tag)
	{
		return where;
	}

	/// <summary>
	/// Packs four bytes with b0 as the most significant; 0x12, 0x34, 0x56, 0x78 gives 0x12345678.
	/// </summary>
	internal static uint PackBytesFirst(byte b0, byte b1, byte b2, byte b3)
	{
		return (((uint)b0 << 8 | b1) << 8 | b2) << 8 | b3;
	}

	/// <summary>
	/// Decides visibility from the annotation flag word. Flag value 2 hides the annotation in every
	/// case; for printing, value 4 must be set; otherwise, value 32 must be clear. Flags 4 give
	/// true both ways, flags 36 give true for print and false for view, and flags 6 give false both
	/// ways.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsAnnotationVisible(CPdfAnnotation* annotation, [MarshalAs(UnmanagedType.U1)] bool print)
	{
		bool result;
		if ((GetAnnotationFlags(annotation) & 2U) != 0U)
		{
			result = false;
		}
		else if (print)
		{
			result = (byte)(GetAnnotationFlags(annotation) >> 2 & 1U) != 0;
		}
		else
		{
			// Shifting right by 5 and inverting makes the result true exactly when flag value 32
			// is clear.
			result = ((byte)(~((long)GetAnnotationFlags(annotation) >> 5) & 1L) != 0);
		}
		return result;
	}

	/// <summary>
	/// Releases the encoder through the string-buffer release routine, treating the start of the
	/// encoder as that buffer handle.
	/// </summary>
	internal unsafe static void ReleaseGlyphEncoder(CXpsGlyphOutlineEncoder* encoder)
	{
		AsciiStringBufferHandle_Release((AsciiStringBufferHandle*)encoder);
	}

	internal unsafe static CPdfAnnotationAppearance* GetAppearance(AppearanceHandle* handle)
	{
		return (CPdfAnnotationAppearance*)(*(long*)handle);
	}

	/// <summary>
	/// Only zeroes the stored pointer; the appearance it pointed to is not released here.
	/// </summary>
	internal unsafe static AppearanceHandle* ClearAppearancePointer(AppearanceHandle* handle)
	{
		*(long*)handle = 0L;
		return handle;
	}

	internal unsafe static CPdfAnnotation* GetAnnotation(AnnotationHandle* handle)
	{
		return (CPdfAnnotation*)(*(long*)handle);
	}

	internal unsafe static CPdfAnnotation* GetAnnotationAlt(AnnotationHandle* handle)
	{
		return (CPdfAnnotation*)(*(long*)handle);
	}

	internal unsafe static CPdfRect* GetRectAt2(RectPointer* rects, ulong position)
	{
		return (CPdfRect*)((long)(position * 32UL) + *(long*)rects);
	}

	internal unsafe static CPdfRect* GetRectAtIndex(RectPointer* rects, ulong position)
	{
		return (CPdfRect*)((long)(position * 32UL) + *(long*)rects);
	}

	internal unsafe static void delete(void* pointer, void* where, PlacementScope2.__clr_placement_new_t tag)
	{
	}

	internal unsafe static void* PlacementNew(ulong size, void* where, PlacementScope2.__clr_placement_new_t tag)
	{
		return where;
	}

	internal static uint PackBytesSecond(byte b0, byte b1, byte b2, byte b3)
	{
		return (((uint)b0 << 8 | b1) << 8 | b2) << 8 | b3;
	}

	/// <summary>
	/// Runs the char-proc executor through icc by treating it as its base operator executor.
	/// </summary>
	internal unsafe static void ExecuteCharProcOperator(CXpsCharProcOperatorExecutor* executor)
	{
		icc((CXpsOperatorExecutor*)executor);
	}

	/// <summary>
	/// Returns the target of the GCHandle stored in the structure's first eight bytes, or null if
	/// SetStringBuilder has not run since AllocStringBuilderHandle.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static StringBuilder GetStringBuilder(AdapterHandle* handle)
	{
		IntPtr handleValue = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handleValue;
		return (StringBuilder)gcHandle.Target;
	}

	[SecuritySafeCritical]
	internal unsafe static StringBuilder GetStringBuilderAlt(AdapterHandle* handle)
	{
		IntPtr handleValue = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handleValue;
		return (StringBuilder)gcHandle.Target;
	}

	/// <summary>
	/// Replaces the handle's target without reallocating the handle, so the value stored in the
	/// structure stays valid.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static AdapterHandle* SetStringBuilder(AdapterHandle* handle, StringBuilder builder)
	{
		IntPtr handleValue = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handleValue;
		gcHandle.Target = builder;
		return handle;
	}

	/// <summary>
	/// Allocates a GCHandle with no target and stores its value in the structure; this must come
	/// before any GetStringBuilder or SetStringBuilder call and be balanced by FreeGcHandle.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static AdapterHandle* AllocStringBuilderHandle(AdapterHandle* handle)
	{
		IntPtr handleValue = (IntPtr)GCHandle.Alloc(null);
		*(long*)handle = (long)handleValue.ToPointer();
		return handle;
	}

	internal unsafe static void delete(void* pointer, void* where, PlacementScope3.__clr_placement_new_t tag)
	{
	}

	internal unsafe static void* PlacementNew(ulong size, void* where, PlacementScope3.__clr_placement_new_t tag)
	{
		return where;
	}

	internal static uint PackBytesThird(byte b0, byte b1, byte b2, byte b3)
	{
		return (((uint)b0 << 8 | b1) << 8 | b2) << 8 | b3;
	}

	internal unsafe static int GetDataHandlerResult(CPdfXObjectStream.CDataHandler* handler, IPdfImageData* data, CPdfMatrix* ctm)
	{
		return -999;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsDataHandlerDone(CPdfXObjectStream.CDataHandler* handler)
	{
		return false;
	}

	internal unsafe static ulong GetDataHandlerLength(CPdfXObjectStream.CDataHandler* handler)
	{
		return 0UL;
	}

	internal unsafe static int ExecuteDataHandler(CPdfXObjectStream.CDataHandler* handler, CPdfOperatorExecutor* exec, CPdfGraphics* graphics, [MarshalAs(UnmanagedType.U1)] bool usedAsMask)
	{
		return -997;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ShouldDrawWithCtm(CPdfXObjectStream.CDataHandler* handler, CPdfMatrix* ctm)
	{
		return false;
	}

	internal unsafe static CPdfXObjectImage* GetDataHandlerImage(CPdfXObjectStream.CDataHandler* handler)
	{
		return null;
	}

	internal unsafe static void delete(void* pointer, void* where, PlacementScope4.__clr_placement_new_t tag)
	{
	}

	internal unsafe static void* PlacementNew(ulong size, void* where, PlacementScope4.__clr_placement_new_t tag)
	{
		return where;
	}

	/// <summary>
	/// Widens count to ulong and forwards to the overload that takes a 64-bit count.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	internal unsafe static void __ehvec_dtor(void* array, ulong size, int count, delegate*<void*, void> destructor)
	{
		__ehvec_dtor(array, size, (ulong)count, destructor);
	}

	/// <summary>
	/// Used when cleanup after a failed load fails as well, so the exception thrown keeps both the
	/// original and the cleanup exception.
	/// </summary>
	internal static void ThrowNestedLoadException(Exception innerException, Exception nestedException)
	{
		throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowLoadException(string errorMessage)
	{
		throw new ModuleLoadException(errorMessage);
	}

	internal static void ThrowLoadExceptionWithInner(string errorMessage, Exception innerException)
	{
		throw new ModuleLoadException(errorMessage, innerException);
	}

	/// <summary>
	/// Handlers added here run through ModuleUninitializer; RegisterUnloadEventsFailure uses it to
	/// attach OnUnloadEvent.
	/// </summary>
	internal static void RegisterUninitializer(EventHandler handler)
	{
		ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	/// <summary>
	/// Returns false when __scrt_native_dllmain_reason is 0 or 1, and true for any other value.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool __scrt_is_safe_for_managed_code()
	{
		uint reason = __scrt_native_dllmain_reason;
		bool result;
		switch (reason)
		{
		case 0U:
		case 1U:
			result = false;
			break;
		default:
			result = true;
			break;
		}
		return result;
	}

	[SecuritySafeCritical]
	internal unsafe static int KeepCookieAlive(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ShouldRunStartup()
	{
		bool result;
		// Startup runs when HasPerProcessInitializers holds and PerProcessInitialized is clear. Otherwise it needs HasNativeInitializers, a clear NativeInitialized, and
		// native startup still uninitialized.
		if (HasPerProcessInitializers() && !PerProcessInitialized)
		{
			result = true;
		}
		else
		{
			result = (HasNativeInitializers() && !NativeInitialized && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized);
		}
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsStartupFlagSet()
	{
		return DefaultDomainEntered;
	}

	internal static void ResetLoadCount()
	{
		UnloadEventsRegistered = 0;
	}

	internal static void ResetExitGuard()
	{
		ExitGuard = 0;
	}

	internal static void ResetInitialized()
	{
		IsInitialized = false;
	}

	internal static void ResetFlagProgress()
	{
		ThreadExitProgress = Progress.NotStarted;
	}

	internal static void ResetAppExitProgress()
	{
		AppExitProgress = Progress.NotStarted;
	}

	/// <summary>
	/// Resets DomainExitProgress; ThreadExitProgress is reset by ResetFlagProgress.
	/// </summary>
	internal static void ResetThreadExitProgress()
	{
		DomainExitProgress = Progress.NotStarted;
	}

	internal static void ResetProcessExitProgress()
	{
		ProcessExitProgress = Progress.NotStarted;
	}

	/// <summary>
	/// Stores this message before default domain initialization starts, so if
	/// InitializeDefaultDomain throws, GetErrorMessage returns this text.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static void InitializeDefaultAppDomainFailure(LanguageSupport* support)
	{
		SetErrorMessage((AudioDescriptor*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		InitializeDefaultDomain();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void RegisterUnloadEventsFailure(LanguageSupport* support)
	{
		SetErrorMessage((AudioDescriptor*)support, "The C++ module failed to load during registration for the unload events.\n");
		RegisterUninitializer(new EventHandler(OnUnloadEvent));
	}

	[SecurityCritical]
	internal static void RunAppExitCallback()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Runs the exit callbacks first. The C runtime is torn down with _cexit only when NativeInitializedFromCctor is set,
	/// and the native state then goes back to uninitialized so that a later load can start it
	/// again.
	/// </summary>
	[SecurityCritical]
	internal unsafe static int CleanupNativeStartup(void* cookie)
	{
		_exit_callback();
		PerProcessInitialized = false;
		if (NativeInitializedFromCctor)
		{
			_cexit();
			__scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
			NativeInitializedFromCctor = false;
		}
		NativeInitialized = false;
		return 0;
	}

	/// <summary>
	/// The guard keeps this body to one run. LoadedDomainCount counts loads, and only the last unload, the one
	/// that brings LoadedDomainCount to 0, calls UninitializeDefaultDomain after the app exit callback.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[PrePrepareMethod]
	internal static void OnUnloadEvent(object sender, EventArgs e)
	{
		// The first test skips modules whose unload events were never registered; the exchange
		// returns 0 to only one caller until ResetExitGuard runs.
		if (UnloadEventsRegistered != 0 && Interlocked.Exchange(ref ExitGuard, 1) == 0)
		{
			// With LoadedDomainCount at 1, the decrement gives 0, so the app exit callback runs
			// and then the default domain is uninitialized; at 2, it gives 1 and only the callback
			// runs.
			bool lastUnload = 0 == Interlocked.Decrement(ref LoadedDomainCount);
			RunAppExitCallback();
			if (lastUnload)
			{
				UninitializeDefaultDomain();
			}
		}
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void HandleLoadFailure(LanguageSupport* support, Exception innerException)
	{
		// Undoes the increment made in LoadNativeModule; any exception raised here is wrapped
		// together with innerException by ThrowNestedLoadException.
		try
		{
			bool lastUnload = 0 == Interlocked.Decrement(ref LoadedDomainCount);
			RunAppExitCallback();
			if (lastUnload)
			{
				UninitializeDefaultDomain();
			}
		}
		catch (Exception nestedException)
		{
			ThrowNestedLoadException(innerException, nestedException);
		}
		catch
		{
			ThrowNestedLoadException(innerException, null);
		}
	}

	[SecurityCritical]
	internal unsafe static LanguageSupport* InitializeLanguageSupport(LanguageSupport* support)
	{
		AllocErrorHandle((AudioDescriptor*)support);
		return support;
	}

	[SecurityCritical]
	internal unsafe static void DisposeLanguageSupport(LanguageSupport* support)
	{
		FreeErrorHandle((AudioDescriptor*)support);
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void LoadNativeModule(LanguageSupport* support)
	{
		// Records whether LoadedDomainCount was raised, so the catch blocks undo the count only in
		// that case.
		bool initialized = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			// This generic message stays in place unless a later step replaces it; the catch
			// blocks report whatever message is current.
			SetErrorMessage((AudioDescriptor*)support, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			// The try is empty and the work sits in finally, so the increment and the flag are set
			// together in a constrained region, and a thread abort cannot leave the count raised
			// while the flag is still false.
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref LoadedDomainCount);
				initialized = true;
			}
			LanguageSupport_InitializeModule(support);
		}
		catch (Exception exception)
		{
			if (initialized)
			{
				// HandleLoadFailure throws only if its own cleanup fails; otherwise control falls
				// through to the ModuleLoadException below, which carries the current message.
				HandleLoadFailure(support, exception);
			}
			ThrowLoadExceptionWithInner(GetErrorMessage((AudioDescriptor*)support), exception);
		}
		catch
		{
			if (initialized)
			{
				HandleLoadFailure(support, null);
			}
			ThrowLoadExceptionWithInner(GetErrorMessage((AudioDescriptor*)support), null);
		}
	}

	/// <summary>
	/// Returns the string most recently stored by SetErrorMessage, read through the GCHandle value
	/// in the first eight bytes of the structure.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static string GetErrorMessage(AudioDescriptor* handle)
	{
		IntPtr handleValue = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handleValue;
		return (string)gcHandle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static AudioDescriptor* SetErrorMessage(AudioDescriptor* handle, string message)
	{
		IntPtr handleValue = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handleValue;
		gcHandle.Target = message;
		return handle;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void FreeErrorHandle(AudioDescriptor* handle)
	{
		IntPtr handleValue = new IntPtr(*(long*)handle);
		GCHandle gcHandle = (GCHandle)handleValue;
		gcHandle.Free();
		*(long*)handle = 0L;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static AudioDescriptor* AllocErrorHandle(AudioDescriptor* handle)
	{
		IntPtr handleValue = (IntPtr)GCHandle.Alloc(null);
		*(long*)handle = (long)handleValue.ToPointer();
		return handle;
	}

	/// <summary>
	/// Returns the stored GCHandle as a boxed value, or null when no handle value is stored.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static ValueType GetManagedHandleValue()
	{
		if (ManagedHandleValue != null)
		{
			IntPtr handle = new IntPtr(ManagedHandleValue);
			return GCHandle.FromIntPtr(handle);
		}
		return null;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void SetManagedHandleValue(object value)
	{
		// Clears the stored handle pointer before SetManagedHandleTarget runs.
		ManagedHandleValue = null;
		SetManagedHandleTarget(value);
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasManagedHandle()
	{
		return GetManagedHandleTarget() != null;
	}

	/// <summary>
	/// Creates the lock object on first use and restarts its count from 0; each call then adds one
	/// reference, so two calls on an empty state leave the count at 2.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void AddManagedHandleRef()
	{
		if (!HasManagedHandle())
		{
			SetManagedHandleValue(new object());
			ManagedHandleRefCount = 0;
		}
		ManagedHandleRefCount++;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ReleaseManagedHandleRef()
	{
		// When the last reference is dropped, FreeManagedHandle is called.
		if (--ManagedHandleRefCount == 0)
		{
			FreeManagedHandle();
		}
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void EnterHandleLock()
	{
		Monitor.Enter(GetManagedHandleTarget());
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ExitHandleLock()
	{
		Monitor.Exit(GetManagedHandleTarget());
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterHandleLock()
	{
		bool result = false;
		if (HasManagedHandle())
		{
			EnterHandleLock();
			result = true;
		}
		return result;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryExitHandleLock()
	{
		bool result = false;
		if (HasManagedHandle())
		{
			ExitHandleLock();
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Adds a reference and reports whether the lock object now exists; balance each call with
	/// ReleaseManagedHandle.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool EnsureManagedHandle()
	{
		AddManagedHandleRef();
		return HasManagedHandle();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ReleaseManagedHandle()
	{
		ReleaseManagedHandleRef();
	}

	/// <summary>
	/// Sizes the exit list at 32 function pointers of 8 bytes, hence 256 bytes, with begin and end
	/// equal to mark it empty. Returns 1 only when the lock object exists, and 0 otherwise.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		bool success = true;
		int result = 0;
		if (EnsureManagedHandle() == success)
		{
			IntPtr exitList = Marshal.AllocHGlobal(256);
			__onexitbegin_m = (delegate*<void>*)EncodePointer(exitList.ToPointer());
			__onexitend_m = __onexitbegin_m;
			__exit_list_size = 32UL;
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Same setup for the app-domain exit list, but it returns 1 even when the lock object was not
	/// created.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static int _initatexit_app_domain()
	{
		bool success = true;
		if (EnsureManagedHandle() == success)
		{
			IntPtr exitList = Marshal.AllocHGlobal(256);
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(exitList.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32UL;
		}
		return 1;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		return typeof(ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// Treats the pointer value as a metadata token of this module, truncated to 32 bits, resolves
	/// it to a method and returns that method's native entry point.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		RuntimeMethodHandle methodHandle = GetThisModuleHandle().ResolveMethodHandle((int)(long)methodToken);
		IntPtr functionPointer = methodHandle.GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}
}
