using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;

/// <summary>
/// Represents an environment class suitable for singlethreaded usage.
/// </summary>
internal class SimpleSinglethreadedEnvironment : PDF.Environment
{
    /// <summary>
    /// Initializes a new instance of the SimpleSinglethreadedEnvironment class.
    /// </summary>
    public SimpleSinglethreadedEnvironment()
        : base(true, false)
    {
    }

    /// <summary>
    /// Runs the action synchronously on the calling thread, since this environment assumes a single
    /// thread.
    /// </summary>
    protected override void RunOnUIThread(PDF.IAction action)
    {
        action.Run();
    }
}
