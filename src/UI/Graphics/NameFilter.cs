using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using IXRARIX.Core.Utility;

namespace IXRARIX.UI.Graphics
{
    /// <summary>
    /// Shows only the objects whose names match the user's filter text: a comma-separated list of
    /// name prefixes ("A, B" shows names starting with A or B, ignoring case); a leading "!" hides
    /// those names instead; a leading "@" makes the rest a regular expression. An empty filter
    /// shows every name.
    /// </summary>
    public class NameFilter
    {
        private string[] mPrefixes = Array.Empty<string>();
        private bool mNegate;
        private Regex mRegex;

        public string FilterString { get; private set; } = string.Empty;

        //--------------------------------------------------------------------------
        /// <summary>
        /// Takes a new filter text; a regular expression that does not parse is refused and leaves
        /// the filter as it was.
        /// </summary>
        public void SetFilter(string filter)
        {
            filter = filter ?? string.Empty;
            string text = filter.Trim();
            Regex regex = null;
            bool negate = false;
            if (text.StartsWith("@"))
            {
                try
                {
                    regex = new Regex(text.Substring(1));
                }
                catch (ArgumentException ex)
                {
                    throw new IXRARIXException(string.Format("'{0}' is not a valid regular expression: {1}", text.Substring(1), ex.Message));
                }
            }
            else if (text.StartsWith("!"))
            {
                negate = true;
                text = text.Substring(1);
            }
            FilterString = filter;
            mRegex = regex;
            mNegate = negate;
            mPrefixes = regex != null ? Array.Empty<string>() : text.Split(',').Select(p => p.Trim()).Where(p => p.Length > 0).ToArray();
        }

        //--------------------------------------------------------------------------
        public bool IsMatch(string name)
        {
            name = name ?? string.Empty;
            if (mRegex != null)
                return mRegex.IsMatch(name);
            if (mPrefixes.Length == 0)
                return true;
            bool starts = mPrefixes.Any(p => name.StartsWith(p, StringComparison.OrdinalIgnoreCase));
            return starts != mNegate;
        }

        //--------------------------------------------------------------------------
        public void Write(BinaryWriter stream)
        {
            stream.Write(FilterString);
        }

        //--------------------------------------------------------------------------
        public void Read(BinaryReader stream)
        {
            SetFilter(stream.ReadString());
        }
    }
}
