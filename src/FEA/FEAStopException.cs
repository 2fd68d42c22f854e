using IXRARIX.Core.Utility;

namespace IXRARIX.FEA
{
    /// <summary>
    /// Stops an analysis: the model cannot be analysed, the analysis failed or the user cancelled
    /// (ETTaskError.Cancel).
    /// </summary>
    public class FEAStopException : IXRARIXException
    {
        public FEAStopException(string message, ETTaskError error) : base(message)
        {
            Error = error;
        }

        public ETTaskError Error { get; }

        public string ErrorDetails => "Analysis error code: " + Error;
    }
}
