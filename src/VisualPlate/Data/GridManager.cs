using IXRARIX.Core.Utility;
using IXRARIX.Data.Preferences;

namespace IXRARIX.VisualPlate.Data
{
    /// <summary>
    /// The drawing grid of the model view: the colours of its lines and of the grid point under
    /// the pointer, which the user can set.
    /// </summary>
    public static class GridManager
    {
        public static readonly ColorPreference GridLineColorPreference = new ColorPreference("Grid Lines", IXRARIXColor.FromRgb(220, 220, 220));
        public static readonly ColorPreference GridHighlightColorPreference = new ColorPreference("Grid Highlight", IXRARIXColor.FromRgb(255, 140, 0));
    }
}
