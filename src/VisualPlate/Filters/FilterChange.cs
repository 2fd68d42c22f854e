namespace IXRARIX.VisualPlate.Filters
{
    using System;

    using IXRARIX.VisualPlate.Data;

    /// <summary>
    /// Represents a change in a filter object.
    /// </summary>
    public class FilterChange : Change
    {
        /// <summary>
        /// Name of the changed property.
		/// </summary>
		public readonly string ChangedProperty;

        /// <summary>
        /// Type of the filter being changed.
        /// </summary>
        public readonly Type ObjectType;

        /// <summary>
        /// Creates a new filter change object.
        /// </summary>
        /// <param name="property">The name of the changed property.</param>
        /// <param name="objectType">Type of the filter being changed.</param>
        public FilterChange(string property, Type objectType)
            : base(ChangeType.Window)
        {
            // Both values are stored exactly as passed, with no null check, so a listener reading
            // ChangedProperty or ObjectType must handle null itself. Every FilterChange is
            // reported as a window-level change.
            this.ChangedProperty = property;
            this.ObjectType = objectType;
        }
    }
}
