/*
 * Holds a font as family, point size and flag style without any UI toolkit, and turns it into the
 * text "family, size, style" and back; Parse returns null for any text it cannot read.
 */
using System;
using System.Globalization;

namespace IXRARIX.Data.Annotations
{
    [Flags]
    public enum IXRARIXFontStyle
    {
        Regular = 0,
        Bold = 1,
        Italic = 2
    }

    /// <summary>
    /// A font as family, size in points and style, free of any UI toolkit. Its text is
    /// "family, size, style".
    /// </summary>
    public sealed class IXRARIXFont
    {
        public string Family { get; }
        public float Size { get; }
        public IXRARIXFontStyle Style { get; }

        public IXRARIXFont(string family, float size, IXRARIXFontStyle style)
        {
            Family = family;
            Size = size;
            Style = style;
        }

        /// <summary>
        /// Invariant culture writes the size with a dot, as Parse reads it.
        /// </summary>
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}", Family, Size, Style);

        public static IXRARIXFont Parse(string text)
        {
            string[] parts = text.Split(',');
            // "Arial, 10.5, Bold" splits into exactly three parts; any other count gives null.
            if (parts.Length != 3)
                return null;
            // The size must be a number greater than zero, and the style a name of the enum.
            if (!float.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out float size) || size <= 0
                || !Enum.TryParse(parts[2].Trim(), out IXRARIXFontStyle style))
                return null;
            return new IXRARIXFont(parts[0].Trim(), size, style);
        }
    }
}
