using System.Collections.Generic;
using System.IO;
using System.Linq;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Design.Members.Concrete
{
    /// <summary>
    /// A number of bars of one size at one location of a beam. Immutable.
    /// </summary>
    public sealed class BeamBarSet
    {
        public static BeamBarSet None { get; } = new BeamBarSet(0, RebarSize.REBAR_3);

        public BeamBarSet(int count, RebarSize size)
        {
            Count = count;
            Size = size;
        }

        public int Count { get; }
        public RebarSize Size { get; }

        /// <summary>
        /// "2-#8", or "None" for an empty set. isBottom names the face of the set; the text is the
        /// same for both.
        /// </summary>
        public string Text(bool isBottom) => Count > 0 ? Count + "-" + Rebar.Name(Size) : "None";

        public void Write(BinaryWriter stream)
        {
            stream.Write(Count);
            stream.Write((int)Size);
        }
        public static BeamBarSet Read(BinaryReader stream) => new BeamBarSet(stream.ReadInt32(), (RebarSize)stream.ReadInt32());
    }

    /// <summary>
    /// The longitudinal bars of a beam by location: top continuous, extra top bars at the left
    /// and right supports, bottom continuous, extra bottom bars at mid-span, and side bars; all
    /// with one Fy. Immutable.
    /// </summary>
    public sealed class BeamReinforcement
    {
        /// <summary>
        /// sets gives the bars of each location; a location left out has none.
        /// </summary>
        public BeamReinforcement(double fy, IReadOnlyDictionary<BeamBarLocation, BeamBarSet> sets)
        {
            Fy = fy;
            mSets = sets;
        }

        public double Fy { get; }

        public BeamBarSet BarSet(BeamBarLocation location) => mSets.TryGetValue(location, out var set) ? set : BeamBarSet.None;

        /// <summary>
        /// The top or bottom locations that hold bars, abbreviated: "TL: 2-#8, TC: 2-#6, TR: 2-#8"
        /// or "BC: 3-#8, B: 2-#6"; "None" when there are none.
        /// </summary>
        public string Text(bool isBottom)
        {
            var locations = isBottom
                ? new[] { BeamBarLocation.BottomContinuous, BeamBarLocation.BottomCenter }
                : new[] { BeamBarLocation.TopLeft, BeamBarLocation.TopContinuous, BeamBarLocation.TopRight };
            var abbreviations = isBottom ? new[] { "BC", "B" } : new[] { "TL", "TC", "TR" };
            var parts = Enumerable.Range(0, locations.Length).Where(i => BarSet(locations[i]).Count > 0).Select(i => abbreviations[i] + ": " + BarSet(locations[i]).Text(isBottom)).ToList();
            return parts.Any() ? string.Join(", ", parts) : "None";
        }

        public void Write(BinaryWriter stream)
        {
            stream.Write(VERSION);
            stream.Write(Fy);
            stream.Write(mSets.Count);
            foreach (var pair in mSets)
            {
                stream.Write((int)pair.Key);
                pair.Value.Write(stream);
            }
            stream.Write(VERSION);
        }

        public static BeamReinforcement Read(BinaryReader stream)
        {
            int version = ReadFile.CheckVersion(stream, nameof(BeamReinforcement), VERSION);
            double fy = stream.ReadDouble();
            var sets = new Dictionary<BeamBarLocation, BeamBarSet>();
            for (int count = stream.ReadInt32(); count > 0; count--)
                sets[(BeamBarLocation)stream.ReadInt32()] = BeamBarSet.Read(stream);
            ReadFile.DoubleCheckVersion(stream, version);
            return new BeamReinforcement(fy, sets);
        }

        private const int VERSION = 20180515;

        private readonly IReadOnlyDictionary<BeamBarLocation, BeamBarSet> mSets;
    }
}
