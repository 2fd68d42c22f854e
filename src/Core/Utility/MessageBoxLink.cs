using System;

namespace IXRARIX.Core.Utility
{
    /// <summary>
    /// Lets library code ask the user a question or show a warning without depending on a UI.
    /// The program hands in its implementations at start (UIAssignment.SetUI); until then a
    /// question is answered no and a warning is only logged.
    /// </summary>
    public static class MessageBoxLink
    {
        public static Func<string, string, bool> AskYesOrNoLink { get; set; } = (question, caption) => false;
        public static Action<string, string> ShowWarningLink { get; set; } = (message, caption) => Log.Warning(message);

        public static bool AskYesOrNo(string question, string caption) => AskYesOrNoLink(question, caption);

        public static void ShowWarning(string message, string caption = null) => ShowWarningLink(message, caption);
    }
}
