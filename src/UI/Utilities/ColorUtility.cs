/*
 * Converts the core colour type to a WPF colour, keeping alpha and channels.
 */
using System.Windows.Media;
using IXRARIX.Core.Utility;

namespace IXRARIX.UI.Utilities
{
    public static class ColorUtility
    {
        public static Color ToMediaColor(this IXRARIXColor color) => Color.FromArgb(color.A, color.R, color.G, color.B);
    }
}
