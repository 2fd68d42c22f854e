using System;
using System.Globalization;
using System.Xml.Linq;

namespace IXRARIX.Core.Utility
{
    /// <summary>
    /// Reads typed values from a child element (or else an attribute) of an XML element.
    /// </summary>
    public static class XML
    {
        private static string Value(XElement parent, string name)
        {
            return parent.Element(name)?.Value ?? parent.Attribute(name)?.Value;
        }

        /// <summary>
        /// The named value as a bool; false when it is missing.
        /// </summary>
        public static bool ParseBool(XElement parent, string name)
        {
            string text = Value(parent, name);
            return text != null && bool.Parse(text.Trim());
        }

        /// <summary>
        /// The named value as a double (invariant culture).
        /// </summary>
        public static double ParseDouble(XElement parent, string name)
        {
            string text = Value(parent, name) ?? throw new IXRARIXException($"'{name}' is missing from '{parent.Name}'.");
            return double.Parse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
