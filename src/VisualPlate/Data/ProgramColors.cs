/*
 * Declares the user-settable colour preferences as static read-only fields, grouped as view,
 * model-object, load and report colours. Each is built once by Make from the label it carries and
 * red, green and blue bytes. None refers to another field, so their order of initialisation does
 * not matter.
 */
using IXRARIX.Core.Utility;
using IXRARIX.Data.Preferences;

namespace IXRARIX.VisualPlate.Data
{
    /// <summary>
    /// The colours the user can set (Preferences lists them): of the views, of each kind of object
    /// and load drawn, and of the reports' tables.
    /// </summary>
    public static class ProgramColors
    {
        /// <summary>
        /// Each channel is a byte from 0 to 255, and the colour comes from IXRARIXColor.FromRgb of
        /// the three.
        /// </summary>
        private static ColorPreference Make(string name, byte r, byte g, byte b) => new ColorPreference(name, IXRARIXColor.FromRgb(r, g, b));

        //--------------------------------------------------------------------------
        // Views
        public static readonly ColorPreference WindowBackgroundPreference = Make("Window Background", 255, 255, 255);
        /// <summary>
        /// Local and global axes repeat the same values axis by axis: x and X as 255,0,0, y and Y
        /// as 0,160,0, z and Z as 0,0,255. They are still separate preferences, so setting one
        /// leaves its twin unchanged.
        /// </summary>
        public static readonly ColorPreference AxisXColorPreference = Make("Local Axis x", 255, 0, 0);
        public static readonly ColorPreference AxisYColorPreference = Make("Local Axis y", 0, 160, 0);
        public static readonly ColorPreference AxisZColorPreference = Make("Local Axis z", 0, 0, 255);
        public static readonly ColorPreference GlobalXColorPreference = Make("Global Axis X", 255, 0, 0);
        public static readonly ColorPreference GlobalYColorPreference = Make("Global Axis Y", 0, 160, 0);
        public static readonly ColorPreference GlobalZColorPreference = Make("Global Axis Z", 0, 0, 255);
        /// <summary>
        /// Same values as the x axes and ExtremeValueColorPreference, but its own preference.
        /// </summary>
        public static readonly ColorPreference SelectedMaterialColorPreference = Make("Selected Objects", 255, 0, 0);
        public static readonly ColorPreference HighlightedColorPreference = Make("Highlighted Objects", 255, 165, 0);
        /// <summary>
        /// The label shown for this adorner colour is "Snap Points".
        /// </summary>
        public static readonly ColorPreference AdornerColorPreference = Make("Snap Points", 0, 0, 255);

        //--------------------------------------------------------------------------
        // Model objects
        public static readonly ColorPreference PlateModelBoundaryColorPreference = Make("Areas", 169, 169, 169);
        /// <summary>
        /// Holes have a colour of their own, apart from the areas above.
        /// </summary>
        public static readonly ColorPreference AreaHoleColorPreference = Make("Area Holes", 255, 255, 224);
        public static readonly ColorPreference MeshedPlateColorPreference = Make("Meshed Plates", 176, 196, 222);
        public static readonly ColorPreference VertexColorPreference = Make("Vertices", 0, 0, 139);
        /// <summary>
        /// This field and the next lack the Preference suffix the others carry; refer to them by
        /// these names.
        /// </summary>
        public static readonly ColorPreference LineStiffenerColor = Make("Line Stiffeners", 0, 0, 205);
        public static readonly ColorPreference LineSupport = Make("Line Supports", 139, 69, 19);
        /// <summary>
        /// For the points where a line support and a line stiffener cross, apart from either one's
        /// colour.
        /// </summary>
        public static readonly ColorPreference LineSupportStiffenerIntersectionColor = Make("Line Support and Stiffener Crossings", 255, 0, 255);
        public static readonly ColorPreference PointSupportColorPreference = Make("Point Supports", 34, 139, 34);
        public static readonly ColorPreference LoadPointColorPreference = Make("Load Points", 128, 0, 128);
        public static readonly ColorPreference ColumnLineColorPreference = Make("Column Lines", 105, 105, 105);

        //--------------------------------------------------------------------------
        // Loads and reactions
        public static readonly ColorPreference AreaLoadColorPreference = Make("Area Loads", 0, 128, 128);
        /// <summary>
        /// Generated loads are kept apart from the user's area loads above.
        /// </summary>
        public static readonly ColorPreference GeneratedLoadColorPreference = Make("Generated Loads", 70, 130, 180);
        public static readonly ColorPreference FullBoundaryLoadColorPreference = Make("Full Area Loads", 46, 139, 87);
        /// <summary>
        /// Its label is "Line Stiffener Loads", although MemberLoad itself also covers line
        /// supports.
        /// </summary>
        public static readonly ColorPreference MemberLoadColorPreference = Make("Line Stiffener Loads", 220, 20, 60);
        public static readonly ColorPreference LoadPointLoadColorPreference = Make("Load Point Loads", 199, 21, 133);
        /// <summary>
        /// Reactions start as 0,0,0, so on the 255,255,255 window background they stand out.
        /// </summary>
        public static readonly ColorPreference NodalReactionColorPreference = Make("Reactions", 0, 0, 0);

        //--------------------------------------------------------------------------
        // Reports
        public static readonly ColorPreference TableHeaderBackgroundColorPreference = Make("Table Headers", 211, 211, 211);
        public static readonly ColorPreference ExtremeValueColorPreference = Make("Extreme Values", 255, 0, 0);
        /// <summary>
        /// The column maximum and minimum backgrounds mark cells in report tables, apart from the
        /// text colour for extreme values.
        /// </summary>
        public static readonly ColorPreference ColumnMaximumBackgroundColorPreference = Make("Column Maximum", 255, 228, 225);
        public static readonly ColorPreference ColumnMinimumBackgroundColorPreference = Make("Column Minimum", 224, 255, 255);
    }
}
