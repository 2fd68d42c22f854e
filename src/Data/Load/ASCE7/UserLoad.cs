using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using IXRARIX.Core.Utility;

namespace IXRARIX.Data.Load.ASCE7
{
    /// <summary>
    /// One part of a user load, e.g. "Ceiling" 0.00001 ksi.
    /// </summary>
    public sealed class UserLoadComponent
    {
        public UserLoadComponent(string name, double magnitude)
        {
            Name = name;
            Magnitude = magnitude;
        }

        public string Name { get; }

        /// <summary>
        /// A pressure in internal units (ksi).
        /// </summary>
        public double Magnitude { get; }
    }

    /// <summary>
    /// A named area load of the user's library (e.g. an office floor's dead load) made of
    /// components, as stored in UserLoads.xml:
    /// &lt;UserLoad&gt;&lt;Name/&gt;&lt;Source/&gt;&lt;TotalLoad/&gt;&lt;ContributingLoads&gt;&lt;Load&gt;&lt;Name/&gt;&lt;Magnitude/&gt;&lt;/Load&gt;...
    /// Two loads are equal when their definitions are (source, total and components), whatever
    /// their names.
    /// </summary>
    public sealed class UserLoad : IEquatable<UserLoad>
    {
        /// <summary>
        /// The file version from which the source is written by its load-helper name ("Dead");
        /// older files hold the enum name ("Dead_Loads").
        /// </summary>
        public const int Version = 20201105;

        private readonly List<UserLoadComponent> mComponents;

        public UserLoad(XElement xLoad, bool isLegacyFormat)
        {
            Name = (string)xLoad.Element("Name") ?? string.Empty;
            Source = ParseSource((string)xLoad.Element("Source"), isLegacyFormat);
            Magnitude = ParseDouble(xLoad.Element("TotalLoad"));
            mComponents = (xLoad.Element("ContributingLoads")?.Elements("Load") ?? Enumerable.Empty<XElement>())
                .Select(c => new UserLoadComponent((string)c.Element("Name") ?? string.Empty, ParseDouble(c.Element("Magnitude"))))
                .ToList();
        }

        /// <summary>
        /// True for a UserLoads file written before the version stamp was added.
        /// </summary>
        public static bool IsLegacyFormat(XElement xLoads)
        {
            string version = (string)xLoads.Element("Version");
            return version == null || !int.TryParse(version, NumberStyles.Integer, CultureInfo.InvariantCulture, out int number) || number < Version;
        }

        private static LoadSource ParseSource(string text, bool isLegacyFormat)
        {
            if (!isLegacyFormat)
            {
                foreach (LoadSource source in Enum.GetValues(typeof(LoadSource)))
                {
                    if (LoadUtilities.LoadHelperSourceName(source) == text)
                        return source;
                }
            }
            if (Enum.TryParse(text, out LoadSource legacy))
                return legacy;
            throw new IXRARIXException($"'{text}' is not a load source.");
        }

        private static double ParseDouble(XElement x)
        {
            return x == null ? 0.0 : double.Parse(x.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public string Name { get; }

        public LoadSource Source { get; }

        /// <summary>
        /// The total pressure in internal units (ksi).
        /// </summary>
        public double Magnitude { get; }

        public IReadOnlyList<UserLoadComponent> Components => mComponents;

        public bool Equals(UserLoad other)
        {
            return other is object
                && other.Source == Source
                && DoubleUtility.Equals(other.Magnitude, Magnitude)
                && other.mComponents.Count == mComponents.Count
                && other.mComponents.Zip(mComponents, (a, b) => a.Name == b.Name && DoubleUtility.Equals(a.Magnitude, b.Magnitude)).All(same => same);
        }

        public override bool Equals(object obj) => Equals(obj as UserLoad);

        /// <summary>
        /// From the source and component count only, as magnitudes compare with a tolerance.
        /// </summary>
        public override int GetHashCode() => ((int)Source * 397) ^ mComponents.Count;

        public static bool operator ==(UserLoad a, UserLoad b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(UserLoad a, UserLoad b) => !(a == b);
    }
}
