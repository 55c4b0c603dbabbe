// Stand-in for the SDK's native core: the runtime support types that the module start-up code of
// Module1.Startup.cs names, as plain .NET types.
using System;

public enum Progress { NotStarted, Started, Finished }

public unsafe struct LanguageSupport { }

public sealed class ThisModule { }

public class ModuleLoadException : Exception
{
    public ModuleLoadException(string message) : base(message) { }
    public ModuleLoadException(string message, Exception innerException) : base(message, innerException) { }
}

public class ModuleLoadExceptionHandlerException : ModuleLoadException
{
    public ModuleLoadExceptionHandlerException(string message, Exception innerException, object nestedException) : base(message, innerException) { }
}
