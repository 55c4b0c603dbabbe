// Stand-in for the SDK's native core: library start and shutdown, and the services (certificate
// store, time stamp server) that the library holds while it runs, built on plain managed state.

internal static partial class NativeModule
{
    /// <summary>
    /// True between InitializeLibrary and ShutdownLibrary.
    /// </summary>
    internal static bool Initialized;
    internal static unsafe CPdfCertificateStore* CertificateStore;
    internal static unsafe CPdfTimeStampServer* TimeStampServer;

    /// <summary>
    /// The time stamp server of the library.
    /// </summary>
    internal sealed class TimeStampServerState
    {
    }

    internal static void InitializeLibrary()
    {
        Initialized = true;
    }

    internal static unsafe void SetCertificateStore(CPdfCertificateStore* store)
    {
        CertificateStore = store;
    }

    internal static unsafe CPdfTimeStampServer* CreateTimeStampServer()
    {
        return Module1.NativeOf<CPdfTimeStampServer>(new TimeStampServerState());
    }

    internal static unsafe void SetTimeStampServer(CPdfTimeStampServer* server)
    {
        if (TimeStampServer != server)
            Module1.Release(TimeStampServer);
        TimeStampServer = server;
    }

    internal static unsafe void ShutdownServices()
    {
        SetTimeStampServer(null);
        CertificateStore = null;
    }

    internal static void ShutdownLibrary()
    {
        Initialized = false;
    }
}
