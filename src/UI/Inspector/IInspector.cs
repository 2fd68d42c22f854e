using System;
using System.Collections.Generic;
using IXRARIX.Data;

namespace IXRARIX.UI.Inspector
{
    /// <summary>
    /// What an InspectorControl shows: the rows of the inspected objects and what follows an edit.
    /// </summary>
    public interface IInspector
    {
        /// <summary>
        /// The rows to show now.
        /// </summary>
        List<IXRARIXPropertyInfo> Items();

        /// <summary>
        /// Raised when the rows or their values changed, so that the control shows them again.
        /// </summary>
        event Action Invalidated;

        /// <summary>
        /// Reads the rows again, after the inspected objects changed from outside.
        /// </summary>
        void Refresh();

        /// <summary>
        /// Called after the user edited a row.
        /// </summary>
        void OnObjectsModified();

        /// <summary>
        /// Opens the editor of a dialog row.
        /// </summary>
        void ShowDialog(string propertyName);
    }
}
