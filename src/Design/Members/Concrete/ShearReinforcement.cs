/*
 * Stores one beam stirrup layout immutably, formats its size and spacings for display, and saves
 * and loads it as six fields between two copies of VERSION.
 */
using System.IO;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Units;

namespace IXRARIX.Design.Members.Concrete
{
    /// <summary>
    /// The stirrups of a beam: one bar size and leg count, with a spacing in each region (left
    /// end, centre, right end). Immutable.
    /// </summary>
    public sealed class ShearReinforcement
    {
        /// <summary>
        /// No value is checked, so a zero leg count or spacing is stored as given.
        /// </summary>
        public ShearReinforcement(RebarSize size, int legs, double fy, double leftSpacing, double centerSpacing, double rightSpacing)
        {
            Size = size;
            Legs = legs;
            Fy = fy;
            LeftSpacing = leftSpacing;
            CenterSpacing = centerSpacing;
            RightSpacing = rightSpacing;
        }

        public RebarSize Size { get; }
        public int Legs { get; }
        public double Fy { get; }
        public double LeftSpacing { get; }
        public double CenterSpacing { get; }
        public double RightSpacing { get; }

        /// <summary>
        /// "#3, 2 legs"
        /// </summary>
        public string SizeDisplay => Rebar.Name(Size) + ", " + Legs + (Legs == 1 ? " leg" : " legs");

        /// <summary>
        /// "L: 6 in, C: 12 in, R: 6 in"
        /// </summary>
        public string SpacingDisplay => "L: " + Unit.show(ETUnit.LENGTH_SMALL_UNIT, LeftSpacing)
            + ", C: " + Unit.show(ETUnit.LENGTH_SMALL_UNIT, CenterSpacing)
            + ", R: " + Unit.show(ETUnit.LENGTH_SMALL_UNIT, RightSpacing);

        /// <summary>
        /// Read must take the fields in exactly this order: the size as an int, the legs, Fy, then
        /// the left, centre and right spacings.
        /// </summary>
        public void Write(BinaryWriter stream)
        {
            stream.Write(VERSION);
            stream.Write((int)Size);
            stream.Write(Legs);
            stream.Write(Fy);
            stream.Write(LeftSpacing);
            stream.Write(CenterSpacing);
            stream.Write(RightSpacing);
            stream.Write(VERSION);
        }

        public static ShearReinforcement Read(BinaryReader stream)
        {
            int version = ReadFile.CheckVersion(stream, nameof(ShearReinforcement), VERSION);
            // Arguments are evaluated left to right, matching the order of Write, so each read
            // lines up with the field written at that position.
            var reinf = new ShearReinforcement((RebarSize)stream.ReadInt32(), stream.ReadInt32(), stream.ReadDouble(),
                stream.ReadDouble(), stream.ReadDouble(), stream.ReadDouble());
            ReadFile.DoubleCheckVersion(stream, version);
            return reinf;
        }

        private const int VERSION = 20180515;
    }
}
