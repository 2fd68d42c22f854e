using System.Diagnostics;

namespace IXRARIX.Core.Utility
{
    /// <summary>
    /// Decides whether the program catches unhandled exceptions to report them as crashes.
    /// </summary>
    public static class CrashHandler
    {
        /// <summary>
        /// False under a debugger, which then stops at the exception itself.
        /// </summary>
        public static bool HandleCrashes() => !Debugger.IsAttached;
    }
}
