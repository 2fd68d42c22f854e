using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Core.Engineering.Results
{
    /// <summary>
    /// The results of a member analysed as consecutive segments, read as one member: the
    /// locations of the segments in order, with offsets measured from the start of the first.
    /// </summary>
    public sealed class CombinedMemberResult : IMemberResult
    {
        private readonly IMemberResult[] mSegments;
        private readonly List<SegmentLocation> mLocations;

        /// <summary>
        /// A location of the combined member: its segment, the location in it and its offset from
        /// the start of the first segment.
        /// </summary>
        private class SegmentLocation
        {
            public readonly int Segment;
            public readonly int Location;
            public readonly double Offset;

            public SegmentLocation(int segment, int location, double offset)
            {
                Segment = segment;
                Location = location;
                Offset = offset;
            }
        }

        public CombinedMemberResult(IEnumerable<IMemberResult> segments, ILine3D member, string name)
        {
            mSegments = segments.ToArray();
            MemberName = name;
            UndisplacedLocation = member;
            mLocations = new List<SegmentLocation>();
            double start = 0.0;
            for (int s = 0; s < mSegments.Length; s++)
            {
                for (int i = 0; i < mSegments[s].Locations; i++)
                {
                    mLocations.Add(new SegmentLocation(s, i, start + mSegments[s].Offset(i)));
                }
                start += mSegments[s].Length;
            }
        }

        public string MemberName { get; }
        public ILine3D UndisplacedLocation { get; }
        public double Length => UndisplacedLocation.Length;
        public int Locations => mLocations.Count;

        public double Offset(int location) => mLocations[location].Offset;

        public double this[MemberForce type, int location] => Segment(location)[type, mLocations[location].Location];
        public double this[MemberStress type, int location] => Segment(location)[type, mLocations[location].Location];
        public double this[MemberDisplacement type, int location] => Segment(location)[type, mLocations[location].Location];

        public IWhen When(MemberForce type, int location) => Segment(location).When(type, mLocations[location].Location);
        public IWhen When(MemberStress type, int location) => Segment(location).When(type, mLocations[location].Location);
        public IWhen When(MemberDisplacement type, int location) => Segment(location).When(type, mLocations[location].Location);

        private IMemberResult Segment(int location) => mSegments[mLocations[location].Segment];
    }
}
