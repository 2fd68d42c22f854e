/*
 * Holds a composite beam's slab, deck and stud values in private fields that only code in this
 * class assigns: the object initializers in Default and Read, and With, which sets one field on a
 * fresh clone. To callers an instance therefore never changes. Write and Read move the fields in
 * one fixed order between two VERSION values, with enums as shorts and the stud record nested
 * last.
 */
using System;
using System.IO;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Design.Members.Steel
{
    /// <summary>
    /// The slab, deck and anchors of a composite steel beam (internal units: in, ksi). It is
    /// immutable: every With method returns a copy with one value changed.
    /// </summary>
    public sealed class CompositeBeamParameters
    {
        /// <summary>
        /// Written both before and after the fields, so Read can check the record at both ends.
        /// </summary>
        private const int VERSION = 20180515;

        /// <summary>
        /// Unshored, 4 ksi normal-weight concrete 5.5 in above the beam on a 2 in deck
        /// perpendicular to the beam (6 in ribs at 12 in, 2 psf), beams 10 ft apart.
        /// </summary>
        public static readonly CompositeBeamParameters Default = new CompositeBeamParameters
        {
            mConstructionType = CompositeConstructionType.Unshored_Approximate,
            mFc = 4.0,
            mSlabThickness = 5.5,
            mConcreteWeight = ConcreteWeight.N150,
            mBeamSpacing = 120.0,
            mIsSpandrel = false,
            mEdgeDistance = 12.0,
            mDeckType = MetalDeck.Perpendicular,
            mDeckRibHeight = 2.0,
            mDeckRibWidth = 6.0,
            mDeckRibSpacing = 12.0,
            mDeckWeight = 2.0 * 0.001 / 144.0,
            mStuds = StudParameters.Default
        };

        /// <summary>
        /// Not readonly, so the object initializers and With's lambdas can assign them; outside
        /// this class they are only readable.
        /// </summary>
        private CompositeConstructionType mConstructionType;
        private double mFc;
        private double mSlabThickness;
        private ConcreteWeight mConcreteWeight;
        /// <summary>
        /// Inches, like the other lengths: the default 120 is 10 ft.
        /// </summary>
        private double mBeamSpacing;
        private bool mIsSpandrel;
        private double mEdgeDistance;
        private MetalDeck mDeckType;
        private double mDeckRibHeight;
        private double mDeckRibWidth;
        private double mDeckRibSpacing;
        /// <summary>
        /// Force per area in kips and inches. The default 2 psf becomes 2 × 0.001 = 0.002 kips per
        /// square foot, then divided by 144 gives about 1.39e-5 ksi.
        /// </summary>
        private double mDeckWeight;
        private StudParameters mStuds;

        /// <summary>
        /// Private, so the only instances are Default, those built by Read and clones made by With.
        /// </summary>
        private CompositeBeamParameters()
        {
        }

        /// <summary>
        /// The set a member starts from when it is made composite.
        /// </summary>
        public static CompositeBeamParameters GetPrefered() => Default;

        public CompositeConstructionType ConstructionType => mConstructionType;
        public double Fc => mFc;
        public double SlabThickness => mSlabThickness;
        public ConcreteWeight ConcreteWeight => mConcreteWeight;
        public double BeamSpacing => mBeamSpacing;
        public bool IsSpandrel => mIsSpandrel;

        /// <summary>
        /// From the centerline of a spandrel beam to the edge of the slab.
        /// </summary>
        public double EdgeDistance => mEdgeDistance;

        public MetalDeck DeckType => mDeckType;
        public double DeckRibHeight => mDeckRibHeight;
        public double DeckRibWidth => mDeckRibWidth;
        public double DeckRibSpacing => mDeckRibSpacing;
        public double DeckWeight => mDeckWeight;
        public StudParameters Studs => mStuds;

        /// <summary>
        /// MemberwiseClone copies every field shallowly, so the copy shares the mStuds reference.
        /// The lambda then changes the copy before it is returned; the receiver is never touched.
        /// </summary>
        private CompositeBeamParameters With(Action<CompositeBeamParameters> set)
        {
            var copy = (CompositeBeamParameters)MemberwiseClone();
            set(copy);
            return copy;
        }

        /// <summary>
        /// Each lambda writes its captured value into one field of the clone, so exactly one value
        /// differs from the receiver.
        /// </summary>
        public CompositeBeamParameters WithConstructionType(CompositeConstructionType v) => With(c => c.mConstructionType = v);
        public CompositeBeamParameters WithFc(double v) => With(c => c.mFc = v);
        public CompositeBeamParameters WithSlabThickness(double v) => With(c => c.mSlabThickness = v);
        public CompositeBeamParameters WithConcreteWeight(ConcreteWeight v) => With(c => c.mConcreteWeight = v);
        public CompositeBeamParameters WithBeamSpacing(double v) => With(c => c.mBeamSpacing = v);
        public CompositeBeamParameters WithIsSpandrel(bool v) => With(c => c.mIsSpandrel = v);
        public CompositeBeamParameters WithEdgeDistance(double v) => With(c => c.mEdgeDistance = v);
        public CompositeBeamParameters WithDeckType(MetalDeck v) => With(c => c.mDeckType = v);
        public CompositeBeamParameters WithDeckRibHeight(double v) => With(c => c.mDeckRibHeight = v);
        public CompositeBeamParameters WithDeckRibWidth(double v) => With(c => c.mDeckRibWidth = v);
        public CompositeBeamParameters WithDeckRibSpacing(double v) => With(c => c.mDeckRibSpacing = v);
        public CompositeBeamParameters WithDeckWeight(double v) => With(c => c.mDeckWeight = v);
        public CompositeBeamParameters WithStuds(StudParameters v) => With(c => c.mStuds = v);

        public void Write(BinaryWriter stream)
        {
            stream.Write(VERSION);
            // Enum values are stored as shorts and cast back in Read, so each value must fit in a
            // short.
            stream.Write((short)mConstructionType);
            stream.Write(mFc);
            stream.Write(mSlabThickness);
            stream.Write((short)mConcreteWeight);
            stream.Write(mBeamSpacing);
            stream.Write(mIsSpandrel);
            stream.Write(mEdgeDistance);
            stream.Write((short)mDeckType);
            stream.Write(mDeckRibHeight);
            stream.Write(mDeckRibWidth);
            stream.Write(mDeckRibSpacing);
            stream.Write(mDeckWeight);
            // The stud record sits inside this one, before the closing VERSION, so
            // StudParameters.Read must consume exactly what its Write produced or the closing
            // check reads the wrong bytes.
            mStuds.Write(stream);
            stream.Write(VERSION);
        }

        public static CompositeBeamParameters Read(BinaryReader stream)
        {
            int version = ReadFile.CheckVersion(stream, nameof(CompositeBeamParameters), VERSION);
            // Object initializer assignments run in the order they are written, so each stream
            // read lines up with the matching Write call; reordering these lines would misread
            // every field that follows.
            var c = new CompositeBeamParameters
            {
                mConstructionType = (CompositeConstructionType)stream.ReadInt16(),
                mFc = stream.ReadDouble(),
                mSlabThickness = stream.ReadDouble(),
                mConcreteWeight = (ConcreteWeight)stream.ReadInt16(),
                mBeamSpacing = stream.ReadDouble(),
                mIsSpandrel = stream.ReadBoolean(),
                mEdgeDistance = stream.ReadDouble(),
                mDeckType = (MetalDeck)stream.ReadInt16(),
                mDeckRibHeight = stream.ReadDouble(),
                mDeckRibWidth = stream.ReadDouble(),
                mDeckRibSpacing = stream.ReadDouble(),
                mDeckWeight = stream.ReadDouble(),
                mStuds = StudParameters.Read(stream)
            };
            // Pairs with the VERSION that Write appends after the stud record.
            ReadFile.DoubleCheckVersion(stream, version);
            return c;
        }
    }
}
