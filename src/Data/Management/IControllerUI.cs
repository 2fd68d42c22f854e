namespace IXRARIX.Data.Management
{
    /// <summary>
    /// The UI that a controller talks to (Controller.SetUI): the startup window while the program
    /// starts, the main window afterwards, or the validation runner, which has no window.
    /// </summary>
    public interface IControllerUI<in TChange>
    {
        /// <summary>Tells the UI what the controller changed.</summary>
        void OnChange(TChange change);

        /// <summary>Tells the user that a request failed, and why.</summary>
        void ShowError(string message);
    }
}
