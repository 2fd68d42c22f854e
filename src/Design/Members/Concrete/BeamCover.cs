/*
 * Holds three cover distances. The With methods return a changed copy rather than altering this
 * one. Write and Read store the covers as three doubles in the order top, bottom, side.
 */
using System.IO;

namespace IXRARIX.Design.Members.Concrete
{
    /// <summary>
    /// Clear covers of a beam, from each face to the stirrups. Immutable.
    /// </summary>
    public sealed class BeamCover
    {
        public BeamCover(double top, double bottom, double side)
        {
            Top = top;
            Bottom = bottom;
            Side = side;
        }

        public double Top { get; }
        public double Bottom { get; }
        public double Side { get; }

        public BeamCover WithTop(double top) => new BeamCover(top, Bottom, Side);
        public BeamCover WithBottom(double bottom) => new BeamCover(Top, bottom, Side);
        public BeamCover WithSide(double side) => new BeamCover(Top, Bottom, side);

        public void Write(BinaryWriter stream)
        {
            stream.Write(Top);
            stream.Write(Bottom);
            stream.Write(Side);
        }
        /// <summary>
        /// C# evaluates arguments left to right, so the three reads fill top, bottom and side in
        /// the order Write wrote them.
        /// </summary>
        public static BeamCover Read(BinaryReader stream) => new BeamCover(stream.ReadDouble(), stream.ReadDouble(), stream.ReadDouble());
    }
}
