/*
 * Holds every design parameter of a concrete beam or column in settable properties, starting
 * either from defaults or from a copy of another builder. Write and Read handle the base class
 * first, then the properties between two copies of VERSION, and Read overwrites every property
 * that Write stored. Because Read mirrors Write field by field, a new property needs matching
 * lines at the same position in the copy constructor, Write and Read.
 */
using System.Collections.Generic;
using System.IO;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Design.Members.Concrete
{
    /// <summary>
    /// The design parameters of concrete beams and columns (one builder for both, told apart by
    /// IsColumn). The reinforcement values are immutable, so the copy constructor shares them.
    /// </summary>
    public sealed class ConcreteParametersBuilder : ParametersBuilder
    {
        /// <summary>
        /// ACI 318-19 defaults: 1.5 in covers; a beam with 2 #6 bars top and bottom and #3
        /// two-leg stirrups at 12 in; a column with 8 #8 bars (3 x 3) and #3 ties at 12 in; all
        /// Grade 60. With metric rebar the closest metric bars are used (20M, 10M, 25M).
        /// </summary>
        public ConcreteParametersBuilder(DesignParameterCriteria criteria, bool isColumn)
        {
            // One flag picks the system for every default bar size: the tie, the beam bars and the
            // column bars.
            bool metric = criteria.UseMetricRebar;
            RebarSize tie = metric ? RebarSize.REBAR_10M : RebarSize.REBAR_3;
            var beamBars = new BeamBarSet(2, metric ? RebarSize.REBAR_20M : RebarSize.REBAR_6);

            CodeType = ConcreteCodes.Specification.ACI318_19;
            IsColumn = isColumn;
            UseMetricBars = metric;
            BeamSpacing = 120.0;
            CalcStartShearAtD = true;
            CalcEndShearAtD = true;
            // The top and bottom continuous entries share the same BeamBarSet instance.
            BeamReinforcement = new BeamReinforcement(60.0, new Dictionary<BeamBarLocation, BeamBarSet>
                { { BeamBarLocation.TopContinuous, beamBars }, { BeamBarLocation.BottomContinuous, beamBars } });
            // The arguments are the bar size, 2 legs, Fy 60 and the same 12.0 spacing at the left
            // end, the centre and the right end.
            BeamShear = new ShearReinforcement(tie, 2, 60.0, 12.0, 12.0, 12.0);
            BeamCover = new BeamCover(1.5, 1.5, 1.5);
            // The namespace qualifier is needed because the property ColumnReinforcement, of
            // interface type, hides the class name here. 3 bars on each face give 2 * (3 + 3) - 4
            // = 8 bars.
            ColumnReinforcement = Concrete.ColumnReinforcement.Rectangular(3, 3, metric ? RebarSize.REBAR_25M : RebarSize.REBAR_8, 60.0, tie, 12.0, 60.0);
            ColumnCover = 1.5;
            SpliceType = SpliceType.Normal;
            ParmeBeta = 0.65;
            MagnifierZ = 1.0;
            MagnifierY = 1.0;
        }

        /// <summary>
        /// HighSeismic, FramingSizeAtStart, FramingSizeAtEnd and AllowSlender are not set by the
        /// defaults constructor, so they start there at false or 0.0. Here they are copied.
        /// </summary>
        public ConcreteParametersBuilder(ConcreteParametersBuilder other) : base(other)
        {
            CodeType = other.CodeType;
            HighSeismic = other.HighSeismic;
            IsColumn = other.IsColumn;
            UseMetricBars = other.UseMetricBars;
            BeamSpacing = other.BeamSpacing;
            FramingSizeAtStart = other.FramingSizeAtStart;
            FramingSizeAtEnd = other.FramingSizeAtEnd;
            CalcStartShearAtD = other.CalcStartShearAtD;
            CalcEndShearAtD = other.CalcEndShearAtD;
            BeamReinforcement = other.BeamReinforcement;
            BeamShear = other.BeamShear;
            BeamCover = other.BeamCover;
            ColumnReinforcement = other.ColumnReinforcement;
            ColumnCover = other.ColumnCover;
            SpliceType = other.SpliceType;
            AllowSlender = other.AllowSlender;
            ParmeBeta = other.ParmeBeta;
            MagnifierZ = other.MagnifierZ;
            MagnifierY = other.MagnifierY;
        }

        /// <summary>
        /// One builder serves both member kinds, and IsColumn alone decides which design type is
        /// reported.
        /// </summary>
        public override MemberDesignType DesignType => IsColumn ? MemberDesignType.ConcreteColumn : MemberDesignType.ConcreteBeam;

        public ConcreteCodes.Specification CodeType { get; set; }
        public bool HighSeismic { get; set; }
        public bool IsColumn { get; set; }
        public bool UseMetricBars { get; set; }

        /// <summary>
        /// Centre-to-centre spacing of T-beams or spandrels, for the effective slab width.
        /// </summary>
        public double BeamSpacing { get; set; }
        /// <summary>
        /// Widths of the supports at the ends, which place the critical sections.
        /// </summary>
        public double FramingSizeAtStart { get; set; }
        public double FramingSizeAtEnd { get; set; }
        public bool CalcStartShearAtD { get; set; }
        public bool CalcEndShearAtD { get; set; }
        public BeamReinforcement BeamReinforcement { get; set; }
        public ShearReinforcement BeamShear { get; set; }
        public BeamCover BeamCover { get; set; }

        public IColumnReinforcement ColumnReinforcement { get; set; }
        /// <summary>
        /// Clear distance from the column face to the confinement steel.
        /// </summary>
        public double ColumnCover { get; set; }
        public SpliceType SpliceType { get; set; }
        public bool AllowSlender { get; set; }
        /// <summary>
        /// The beta of the Parme biaxial contour (see ConcreteColumnUtility.ParmeContourUnity).
        /// </summary>
        public double ParmeBeta { get; set; }
        public double MagnifierZ { get; set; }
        public double MagnifierY { get; set; }

        public override void Write(BinaryWriter stream)
        {
            base.Write(stream);
            stream.Write(VERSION);
            stream.Write((int)CodeType);
            stream.Write(HighSeismic);
            stream.Write(IsColumn);
            stream.Write(UseMetricBars);
            stream.Write(BeamSpacing);
            stream.Write(FramingSizeAtStart);
            stream.Write(FramingSizeAtEnd);
            stream.Write(CalcStartShearAtD);
            stream.Write(CalcEndShearAtD);
            BeamReinforcement.Write(stream);
            BeamShear.Write(stream);
            BeamCover.Write(stream);
            // The interface method is called here, but Read always rebuilds a ColumnReinforcement,
            // so only that class survives a round trip.
            ColumnReinforcement.Write(stream);
            stream.Write(ColumnCover);
            stream.Write((int)SpliceType);
            stream.Write(AllowSlender);
            stream.Write(ParmeBeta);
            stream.Write(MagnifierZ);
            stream.Write(MagnifierY);
            stream.Write(VERSION);
        }

        public override void Read(BinaryReader stream, IReadReference project)
        {
            base.Read(stream, project);
            int version = ReadFile.CheckVersion(stream, nameof(ConcreteParametersBuilder), VERSION);
            CodeType = (ConcreteCodes.Specification)stream.ReadInt32();
            HighSeismic = stream.ReadBoolean();
            IsColumn = stream.ReadBoolean();
            UseMetricBars = stream.ReadBoolean();
            BeamSpacing = stream.ReadDouble();
            FramingSizeAtStart = stream.ReadDouble();
            FramingSizeAtEnd = stream.ReadDouble();
            CalcStartShearAtD = stream.ReadBoolean();
            CalcEndShearAtD = stream.ReadBoolean();
            // BeamReinforcement here names the type's static Read, not the property, because the
            // property and its type share a name.
            BeamReinforcement = BeamReinforcement.Read(stream);
            BeamShear = ShearReinforcement.Read(stream);
            BeamCover = BeamCover.Read(stream);
            // This is qualified for the same reason as in the constructor: ColumnReinforcement
            // alone would bind to the property.
            ColumnReinforcement = Concrete.ColumnReinforcement.Read(stream);
            ColumnCover = stream.ReadDouble();
            SpliceType = (SpliceType)stream.ReadInt32();
            AllowSlender = stream.ReadBoolean();
            ParmeBeta = stream.ReadDouble();
            MagnifierZ = stream.ReadDouble();
            MagnifierY = stream.ReadDouble();
            // The trailing VERSION must come right after MagnifierY, so any field added to Write
            // must be read here before this check.
            ReadFile.DoubleCheckVersion(stream, version);
        }

        private const int VERSION = 20180515;
    }
}
