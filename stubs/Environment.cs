// Stand-in for the SDK's native core: the native environment, the document environment and the
// event handler that reaches the caller's host, built on the GCHandle slot helpers of Module1: each
// keeps its managed counterpart in one.
using System;
using System.IO;

internal static partial class NativeMethods
{
    /// <summary>
    /// The native environment: its first eight bytes hold the environment's GCHandle.
    /// </summary>
    internal static unsafe int _CreateEnvironment(PDF.Environment environment, CPdfEnvironment** result)
    {
        if (!NativeModule.Initialized)
            return -998;
        CPdfEnvironment* native = (CPdfEnvironment*)Module1.@new(16);
        Module1.AllocEnvironmentHandle((QueryToken*)native, environment);
        *result = native;
        return 0;
    }

    internal static unsafe void _ReleaseEnvironment(CPdfEnvironment* environment)
    {
        Module1.FreeEnvironmentHandle((QueryToken*)environment);
        Module1.delete(environment, 16UL);
    }

    internal static unsafe PDF.Environment EnvironmentOf(CPdfEnvironment* environment)
    {
        return environment == null ? null : Module1.GetEnvironmentTarget((QueryToken*)environment);
    }

    internal sealed class DocumentEnvironmentState
    {
        public nint Environment;
    }

    internal static unsafe int _CreateDocumentEnvironment(CPdfEnvironment* environment, string cacheDir, bool createCacheDir, CPdfDocumentEnvironment** result)
    {
        if (environment == null)
            return -996;
        if (cacheDir != null && !Directory.Exists(cacheDir))
        {
            if (!createCacheDir)
                return -999;
            Directory.CreateDirectory(cacheDir);
        }
        *result = Module1.NativeOf<CPdfDocumentEnvironment>(new DocumentEnvironmentState { Environment = (nint)environment });
        return 0;
    }

    internal static unsafe void _ReleaseDocumentEnvironment(CPdfDocumentEnvironment* environment)
    {
        Module1.Release(environment);
    }

    internal static unsafe CPdfEnvironment* EnvironmentOf(CPdfDocumentEnvironment* environment)
    {
        DocumentEnvironmentState state = Module1.StateOf<DocumentEnvironmentState>(environment);
        return state == null ? null : (CPdfEnvironment*)state.Environment;
    }

    internal static unsafe void _ReleaseEventHandler(CPdfEventHandler* handler)
    {
        Module1.FreeHostHandle((ByteRange*)handler);
        Module1.delete(handler, 16UL);
    }

    /// <summary>
    /// The host that the event handler calls back.
    /// </summary>
    internal static unsafe PDF.Host HostOf(CPdfEventHandler* handler)
    {
        return handler == null ? null : Module1.GetHostTarget((ByteRange*)handler);
    }
}

internal partial class Module1
{
    /// <summary>
    /// The event handler: its first eight bytes hold the GCHandle of the host it calls back, the next one
    /// whether a document's init scripts wait instead of running as it opens.
    /// </summary>
    internal static unsafe int CPdfEventHandler_Create(PDF.Environment environment, CPdfDocument* document, bool postponeInitScripts, bool reserved, CPdfEventHandler** result)
    {
        CPdfEventHandler* handler = (CPdfEventHandler*)@new(16);
        SetHostTarget(AllocHostHandle((ByteRange*)handler), environment);
        *((bool*)handler + 8) = postponeInitScripts;
        *result = handler;
        return 0;
    }
}
