/*
 * Keeps one Brace record per location in an array indexed by the location's int value: three in
 * Default and three in Read. Each With method replaces one slot and wraps the result in a new
 * instance, so the receiver never changes and unchanged slots are reused. Write emits VERSION,
 * then for each brace its type as a short, its specified length, a fraction count followed by that
 * many doubles, and the torsion flag, then VERSION again. Read consumes exactly that order for
 * three braces, so any change to one side must be made on the other.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Design.Members.Model
{
    /// <summary>
    /// The bracing of a member at each brace location (top and bottom flange, strong axis): the
    /// brace arrangement, the unbraced length used with Specified, the brace points used with
    /// Fraction (fractions of the member length), and whether the braces restrain torsion. It is
    /// immutable: every With method returns a copy with one location changed.
    /// </summary>
    public sealed class BracingParameters
    {
        /// <summary>
        /// The per-location record; its fields are readonly and the fraction list is immutable,
        /// which is why Default can put the same instance in all three slots without one location's
        /// edit reaching another.
        /// </summary>
        private sealed class Brace
        {
            public readonly BraceType Type;
            public readonly double SpecifiedLu;
            public readonly ImmutableList<double> Fractions;
            public readonly bool IsTorsionalRestraint;

            public Brace(BraceType type, double specifiedLu, ImmutableList<double> fractions, bool isTorsionalRestraint)
            {
                Type = type;
                SpecifiedLu = specifiedLu;
                Fractions = fractions;
                IsTorsionalRestraint = isTorsionalRestraint;
            }
        }

        private const int VERSION = 20180515;

        /// <summary>
        /// Unbraced at every location; a Specified length starts at 10 ft and Fraction at midspan.
        /// </summary>
        public static readonly BracingParameters Default = new BracingParameters(Enumerable.Repeat(
            new Brace(BraceType.Unbraced, 120.0, ImmutableList.Create(0.5), false), 3).ToImmutableArray());

        /// <summary>
        /// Indexed by (int)BraceLocation, so every location value must fall inside the array's
        /// length or each accessor and With method throws.
        /// </summary>
        private readonly ImmutableArray<Brace> mBraces;

        private BracingParameters(ImmutableArray<Brace> braces)
        {
            mBraces = braces;
        }

        public BraceType Type(BraceLocation location) => mBraces[(int)location].Type;

        public double SpecifiedLu(BraceLocation location) => mBraces[(int)location].SpecifiedLu;

        /// <summary>
        /// Returns the stored immutable list under a read-only interface; callers cannot add or
        /// remove fractions through it.
        /// </summary>
        public IReadOnlyList<double> GetFractions(BraceLocation location) => mBraces[(int)location].Fractions;

        public bool IsTorsionalRestraint(BraceLocation location) => mBraces[(int)location].IsTorsionalRestraint;

        public BracingParameters WithType(BraceLocation location, BraceType type)
        {
            Brace b = mBraces[(int)location];
            return With(location, new Brace(type, b.SpecifiedLu, b.Fractions, b.IsTorsionalRestraint));
        }

        public BracingParameters WithSpecifiedLu(BraceLocation location, double v)
        {
            Brace b = mBraces[(int)location];
            return With(location, new Brace(b.Type, v, b.Fractions, b.IsTorsionalRestraint));
        }

        public BracingParameters WithFractions(BraceLocation location, IEnumerable<double> fractions)
        {
            Brace b = mBraces[(int)location];
            // ToImmutableList enumerates the caller's sequence once and keeps its own copy, so
            // later changes to that sequence do not reach this brace.
            return With(location, new Brace(b.Type, b.SpecifiedLu, fractions.ToImmutableList(), b.IsTorsionalRestraint));
        }

        public BracingParameters WithTorsionalRestraint(BraceLocation location, bool isRestraint)
        {
            Brace b = mBraces[(int)location];
            return With(location, new Brace(b.Type, b.SpecifiedLu, b.Fractions, isRestraint));
        }

        private BracingParameters With(BraceLocation location, Brace brace)
        {
            // SetItem yields a new array with only this slot replaced; the other Brace instances
            // are shared with the receiver.
            return new BracingParameters(mBraces.SetItem((int)location, brace));
        }

        //------------------------------------------------------------------------------------------

        public void Write(BinaryWriter stream)
        {
            stream.Write(VERSION);
            foreach (Brace b in mBraces)
            {
                stream.Write((short)b.Type);
                stream.Write(b.SpecifiedLu);
                // The count goes first so Read knows how many doubles follow; an empty list writes
                // 0 and no doubles.
                stream.Write(b.Fractions.Count);
                foreach (double f in b.Fractions)
                    stream.Write(f);
                stream.Write(b.IsTorsionalRestraint);
            }
            stream.Write(VERSION);
        }

        public static BracingParameters Read(BinaryReader stream)
        {
            int version = ReadFile.CheckVersion(stream, nameof(BracingParameters), VERSION);
            // Capacity 3 matters: MoveToImmutable throws unless the builder's Count equals its
            // Capacity, so exactly three braces must be added below.
            var braces = ImmutableArray.CreateBuilder<Brace>(3);
            for (int i = 0; i < 3; i++)
            {
                var type = (BraceType)stream.ReadInt16();
                double lu = stream.ReadDouble();
                // Select is lazy, but ToImmutableList runs it at once, so the fraction doubles are
                // read right after their count and before the torsion flag that the next line
                // reads.
                ImmutableList<double> fractions = Enumerable.Range(0, stream.ReadInt32()).Select(_ => stream.ReadDouble()).ToImmutableList();
                braces.Add(new Brace(type, lu, fractions, stream.ReadBoolean()));
            }
            // Pairs with the VERSION that Write places after the last brace.
            ReadFile.DoubleCheckVersion(stream, version);
            return new BracingParameters(braces.MoveToImmutable());
        }
    }
}
