using System.Collections.Generic;
using IXRARIX.Data.Management;

namespace IXRARIX.UI.Validation.Validator
{
    /// <summary>
    /// The controller's UI in a validation run: there is no window, and what the controller
    /// reports goes into the run's report of the file being validated.
    /// </summary>
    public sealed class ValidationUI : IControllerUI<object>
    {
        public static ValidationUI Instance { get; } = new ValidationUI();

        //--------------------------------------------------------------------------
        internal List<string> Errors { get; } = new List<string>();

        //--------------------------------------------------------------------------
        private ValidationUI()
        {
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// There is no view to bring up to date.
        /// </summary>
        public void OnChange(object change)
        {
        }

        //--------------------------------------------------------------------------
        public void ShowError(string message) => Errors.Add(message);
    }
}
