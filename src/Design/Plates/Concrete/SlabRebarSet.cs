using System;
using System.IO;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Design.Members.Concrete;

namespace IXRARIX.Design.Plates.Concrete
{
    /// <summary>
    /// One direction of a slab mat: a bar size at a centre-to-centre spacing. Immutable.
    /// </summary>
    public sealed class SlabRebarSet : IEquatable<SlabRebarSet>
    {
        public SlabRebarSet(RebarSize size, double spacing)
        {
            mSize = size;
            mSpacing = spacing;
        }

        public RebarSize Size { get { return mSize; } }
        public double Spacing { get { return mSpacing; } }

        public double Diameter { get { return Rebar.RebarDiameter(Size); } }

        /// <summary>
        /// Steel area per unit width of slab. Example: #4 (0.20 in^2) at 12 in gives 0.0167 in^2/in.
        /// </summary>
        public double AreaPerInch { get { return Rebar.RebarArea(Size) / Spacing; } }

        /// <summary>
        /// "#4 @ 12 in"; the spacing is in display units, with its unit name when showUnit is set.
        /// </summary>
        public string Text(bool showUnit)
        {
            return Rebar.Name(Size) + " @ " + Unit.show(ETUnit.LENGTH_SMALL_UNIT, Spacing, ETUnitFormat.NICE_UNIT, -1,
                showUnit ? ETShowUnit.SHOW_UNIT : ETShowUnit.NO_UNIT);
        }

        public SlabRebarSet WithSize(RebarSize size) { return new SlabRebarSet(size, Spacing); }
        public SlabRebarSet WithSpacing(double spacing) { return new SlabRebarSet(Size, spacing); }

        /// <summary>
        /// The spacing is kept; only the bar changes to the closest size of the other system.
        /// </summary>
        public SlabRebarSet ToMetric() { return WithSize(Rebar.ToMetric(Size)); }
        public SlabRebarSet ToImperial() { return WithSize(Rebar.ToImperial(Size)); }
        public SlabRebarSet ToSmallestSize() { return WithSize(Rebar.Smallest(Size)); }

        public void Write(BinaryWriter stream)
        {
            stream.Write((int)Size);
            stream.Write(Spacing);
        }
        public SlabRebarSet(BinaryReader stream)
        {
            mSize = (RebarSize)stream.ReadInt32();
            mSpacing = stream.ReadDouble();
        }

        public override bool Equals(object obj) { return Equals(obj as SlabRebarSet); }
        public bool Equals(SlabRebarSet other)
        {
            return other != null && Size == other.Size && DoubleUtility.Equals(Spacing, other.Spacing);
        }
        /// <summary>
        /// The size alone, so that spacings equal within the tolerance hash alike.
        /// </summary>
        public override int GetHashCode() { return Size.GetHashCode(); }

        private readonly RebarSize mSize;
        private readonly double mSpacing;
    }
}
