/*
 * Holds a colour as four bytes and turns it to and from "#AARRGGBB" text, which TryParse reads
 * back into the bytes ToString writes.
 */
using System.Globalization;

namespace IXRARIX.Core.Utility
{
    /// <summary>
    /// A colour as alpha, red, green and blue bytes, free of any UI toolkit. Its text is "#AARRGGBB".
    /// </summary>
    public readonly struct IXRARIXColor
    {
        public byte A { get; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }

        public IXRARIXColor(byte a, byte r, byte g, byte b)
        {
            A = a;
            R = r;
            G = g;
            B = b;
        }

        /// <summary>
        /// Alpha 255 makes the colour fully opaque.
        /// </summary>
        public static IXRARIXColor FromRgb(byte r, byte g, byte b) => new IXRARIXColor(255, r, g, b);

        public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";

        public static bool TryParse(string text, out IXRARIXColor color)
        {
            color = default;
            // Text that is not nine characters starting with '#' and followed by hex returns false
            // and leaves color at default.
            if (text == null || text.Length != 9 || text[0] != '#' || !uint.TryParse(text.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint argb))
                return false;
            // Each byte cast keeps the low eight bits of the shifted value: "#80FF0000" gives A
            // 0x80, R 0xFF, G 0 and B 0.
            color = new IXRARIXColor((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
            return true;
        }
    }
}
