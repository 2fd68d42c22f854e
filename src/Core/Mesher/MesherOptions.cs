/*
 * Holds the mesher's element-shape settings, a smallest corner angle and a count of smoothing
 * passes, and saves and loads them as a binary record. Write puts a version marker, the angle, the
 * pass count and the marker again, and the reading constructor reads them back in that order,
 * checking the marker at both ends.
 */
using System.IO;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Core.Mesher
{
    /// <summary>
    /// How the mesher shapes its elements: the smallest corner angle it accepts and how many
    /// smoothing passes it makes. Saved with the project criteria.
    /// </summary>
    public class MesherOptions
    {
        private const int cVersion = 20170816;

        public static readonly MesherOptions Default = new MesherOptions(25.0, 3);

        public MesherOptions(double minimumAngle, int smoothingPasses)
        {
            MinimumAngle = minimumAngle;
            SmoothingPasses = smoothingPasses;
        }

        public MesherOptions(BinaryReader stream)
        {
            // Fields are read in the order Write writes them, so changing one means changing the
            // other.
            int version = stream.CheckVersion(nameof(MesherOptions), cVersion);
            MinimumAngle = stream.ReadDouble();
            SmoothingPasses = stream.ReadInt32();
            stream.DoubleCheckVersion(version);
        }

        /// <summary>
        /// In degrees.
        /// </summary>
        public double MinimumAngle { get; }

        public int SmoothingPasses { get; }

        public void Write(BinaryWriter stream)
        {
            stream.Write(cVersion);
            stream.Write(MinimumAngle);
            stream.Write(SmoothingPasses);
            stream.Write(cVersion);
        }

        /// <summary>
        /// Returns null when both values are in range; otherwise the message for the first value
        /// out of range, checking the angle first.
        /// </summary>
        public string IsValid()
        {
            if (MinimumAngle <= 0 || MinimumAngle > 35)
                return "The mesher's minimum angle must be greater than 0 and at most 35 degrees.";
            if (SmoothingPasses < 0)
                return "The mesher's smoothing passes cannot be negative.";
            return null;
        }

        public override bool Equals(object obj) => obj is MesherOptions o && o.MinimumAngle == MinimumAngle && o.SmoothingPasses == SmoothingPasses;

        public override int GetHashCode() => System.HashCode.Combine(MinimumAngle, SmoothingPasses);

        /// <summary>
        /// Compares by value through Equals, so separate instances with the same angle and pass
        /// count are equal, and two nulls are equal too.
        /// </summary>
        public static bool operator ==(MesherOptions a, MesherOptions b) => Equals(a, b);

        public static bool operator !=(MesherOptions a, MesherOptions b) => !Equals(a, b);
    }
}
