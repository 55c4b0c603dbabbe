/*
 * Startup initializes the native library, then installs the certificate store singleton and a
 * newly created time-stamp server; Cleanup shuts down services first and the library itself last.
 */
using System.Runtime.CompilerServices;


namespace PDF
{
    /// <summary>
    /// Provides for initialization and cleanup of the native library.
    /// </summary>
    public class Module
    {
        public static unsafe void Startup()
        {
            NativeModule.InitializeLibrary();
            NativeModule.SetCertificateStore(CertificateStore.Singleton.Instance);
            NativeModule.SetTimeStampServer((CPdfTimeStampServer*)NativeModule.CreateTimeStampServer());
        }



        public static void Cleanup()
        {
            NativeModule.ShutdownServices();
            NativeModule.ShutdownLibrary();
        }



    }
}
