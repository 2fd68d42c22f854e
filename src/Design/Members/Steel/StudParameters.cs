using System.Collections.Immutable;
using System.IO;
using System.Linq;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;

namespace IXRARIX.Design.Members.Steel
{
    /// <summary>
    /// The steel anchors of a composite beam: the anchor (headed stud or channel), its length, the
    /// number of studs across the flange (rows), and the stud spacing in each of the equal
    /// divisions of the member. It is immutable.
    /// </summary>
    public sealed class StudParameters
    {
        private const int VERSION = 20180515;

        /// <summary>
        /// One row of 3/4 in headed studs 4.5 in long at 12 in over the whole member.
        /// </summary>
        public static readonly StudParameters Default = new StudParameters(Stud.H34, 4.5, 1, ImmutableList.Create(12.0));

        private readonly Stud mType;
        private readonly double mLength;
        private readonly int mRows;
        private readonly ImmutableList<double> mSpacings;

        private StudParameters(Stud type, double length, int rows, ImmutableList<double> spacings)
        {
            mType = type;
            mLength = length;
            mRows = rows;
            mSpacings = spacings;
        }

        /// <summary>
        /// For example "3/4 in Headed Stud x 4.5 in, 1 row".
        /// </summary>
        public string PrintStuds => Name(mType) + " x " + Unit.show(ETUnit.LENGTH_SMALL_UNIT, mLength) + ", " + mRows + (mRows == 1 ? " row" : " rows");

        /// <summary>
        /// For example "2 divisions: 6 in, 12 in".
        /// </summary>
        public string PrintSpacing => mSpacings.Count + (mSpacings.Count == 1 ? " division: " : " divisions: ")
            + string.Join(", ", mSpacings.Select(s => Unit.show(ETUnit.LENGTH_SMALL_UNIT, s)));

        /// <summary>
        /// H34 is a 3/4 in headed stud, C45 a C4x5.4 channel anchor.
        /// </summary>
        private static string Name(Stud stud)
        {
            switch (stud)
            {
                case Stud.C34: return "C3x4.1 Channel";
                case Stud.C45: return "C4x5.4 Channel";
                case Stud.C56: return "C5x6.7 Channel";
                case Stud.H12: return "1/2 in Headed Stud";
                case Stud.H58: return "5/8 in Headed Stud";
                case Stud.H34: return "3/4 in Headed Stud";
                case Stud.H78: return "7/8 in Headed Stud";
                case Stud.H10: return "1 in Headed Stud";
                default: throw new IXRARIXException("Add a new Stud?");
            }
        }

        public void Write(BinaryWriter stream)
        {
            stream.Write(VERSION);
            stream.Write((short)mType);
            stream.Write(mLength);
            stream.Write(mRows);
            stream.Write(mSpacings.Count);
            foreach (double s in mSpacings)
                stream.Write(s);
            stream.Write(VERSION);
        }

        public static StudParameters Read(BinaryReader stream)
        {
            int version = ReadFile.CheckVersion(stream, nameof(StudParameters), VERSION);
            var type = (Stud)stream.ReadInt16();
            double length = stream.ReadDouble();
            int rows = stream.ReadInt32();
            ImmutableList<double> spacings = Enumerable.Range(0, stream.ReadInt32()).Select(_ => stream.ReadDouble()).ToImmutableList();
            ReadFile.DoubleCheckVersion(stream, version);
            return new StudParameters(type, length, rows, spacings);
        }
    }
}
