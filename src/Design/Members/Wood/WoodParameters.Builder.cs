/*
 * Keeps the NDS design settings of a wood member group in a mutable Builder, which also implements
 * IWoodParameters by reading through to its nested objects. A Builder starts either from a
 * load-case summary, which picks the NDS 2018 strength or allowable form, or as a copy of another
 * Builder. Write flattens the immutable ConfigurationParameters and CData into plain values and
 * writes one record per C-factor. All of this sits between two copies of a version stamp, after
 * the base data. Read rebuilds those objects by chaining their With methods from Default, so the
 * two methods must keep the same order and types.
 */
using System.IO;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;

namespace IXRARIX.Design.Members.Wood
{
    /// <summary>
    /// The wood (NDS) design parameters of a member group. They are edited and saved through
    /// Builder.
    /// </summary>
    public sealed class WoodParameters
    {
        /// <summary>
        /// Private and empty, so no code outside the class can create a WoodParameters; its
        /// settings are held and saved by Builder.
        /// </summary>
        private WoodParameters()
        {
        }

        public sealed class Builder : ParametersBuilder, IWoodParameters
        {
            /// <summary>
            /// Written before and after the Builder's own fields, and checked by
            /// ReadFile.CheckVersion and DoubleCheckVersion on read.
            /// </summary>
            private const int VERSION = 20180515;

            /// <summary>
            /// The newest NDS, in its strength form unless the loads only make sense for allowable
            /// design. A simply supported beam under any loading, tension face at the bottom, no
            /// bearing checks, dry and cool service, air-dried poles standing alone, no overrides.
            /// </summary>
            public Builder(LoadCaseSummary summary)
            {
                CodeType = summary.LRFDDesignMakesSense ? WoodCodes.Specification.NDS2018_LRFD : WoodCodes.Specification.NDS2018_ASD;
                Configuration = ConfigurationParameters.Default;
                BeamType = WoodBeamType.SimplySupported;
                LoadingPattern = LoadingPattern.Other;
                TensionFlangeOnBottom = true;
                BearingForceIsVy = true;
                CData = CData.Default;
                ConditionTreatment = ConditionTreatment.AirDried;
                // Fields not set here take their type defaults: Lbi, Ft and Fcp are null (not
                // overridden), both bearing lengths are 0.0, and the bearing flags, the shear-at-d
                // flags and NeglectBeamStringerSizeConstraints are false.
                PolePileGroupCount = 1;
            }

            /// <summary>
            /// Configuration and CData are immutable, so both builders can share the same
            /// instances; changing either means assigning a new object built with its With methods.
            /// </summary>
            public Builder(Builder other) : base(other)
            {
                CodeType = other.CodeType;
                Configuration = other.Configuration;
                BeamType = other.BeamType;
                LoadingPattern = other.LoadingPattern;
                TensionFlangeOnBottom = other.TensionFlangeOnBottom;
                Lbi = other.Lbi;
                BearingLengthStart = other.BearingLengthStart;
                BearingLengthEnd = other.BearingLengthEnd;
                CheckBearingAtStart = other.CheckBearingAtStart;
                CheckBearingAtEnd = other.CheckBearingAtEnd;
                BearingForceIsVy = other.BearingForceIsVy;
                CalcStartShearAtD = other.CalcStartShearAtD;
                CalcEndShearAtD = other.CalcEndShearAtD;
                CData = other.CData;
                ConditionTreatment = other.ConditionTreatment;
                PolePileGroupCount = other.PolePileGroupCount;
                Ft = other.Ft;
                Fcp = other.Fcp;
                NeglectBeamStringerSizeConstraints = other.NeglectBeamStringerSizeConstraints;
            }

            public override MemberDesignType DesignType => MemberDesignType.Wood;

            public WoodCodes.Specification CodeType { get; set; }
            public ConfigurationParameters Configuration { get; set; }
            public WoodBeamType BeamType { get; set; }
            public LoadingPattern LoadingPattern { get; set; }
            public bool TensionFlangeOnBottom { get; set; }

            /// <summary>
            /// The length between inflection points used everywhere on the member; null when not
            /// overridden.
            /// </summary>
            public double? Lbi { get; set; }

            public double BearingLengthStart { get; set; }
            public double BearingLengthEnd { get; set; }
            public bool CheckBearingAtStart { get; set; }
            public bool CheckBearingAtEnd { get; set; }

            /// <summary>
            /// True when bearing is checked for Vy, false for Vz.
            /// </summary>
            public bool BearingForceIsVy { get; set; }

            public bool CalcStartShearAtD { get; set; }
            public bool CalcEndShearAtD { get; set; }
            public CData CData { get; set; }
            public ConditionTreatment ConditionTreatment { get; set; }
            public int PolePileGroupCount { get; set; }

            /// <summary>
            /// The overrides of the tension stress of poles and piles and of the compression stress
            /// perpendicular to grain; null when not overridden.
            /// </summary>
            public double? Ft { get; set; }
            public double? Fcp { get; set; }

            public bool NeglectBeamStringerSizeConstraints { get; set; }

            //--------------------------------------------------------------------------------------
            // IWoodParameters: an ignored factor is taken as 1.0, a calculated one is not overridden.

            public WoodMoisture MoistureCondition => CData.MoistureCondition;
            public WoodTemp Temperature => CData.Temperature;
            public double? LengthBetweenInflections => Lbi;
            public NotchType NotchType => Configuration.NotchType;
            public double NotchDepth => Configuration.NotchDepth;
            public double NotchOffset => Configuration.NotchOffset;
            /// <summary>
            /// The C-factor overrides all go through FactorOverride. With the default table,
            /// CincisingOverride is 1.0 because Cincising is ignored, while CMOverride is null
            /// because CM has no entry and so counts as calculated.
            /// </summary>
            public double? CMOverride => FactorOverride(CFactor.CM);
            public double? CtempOverride => FactorOverride(CFactor.Ctemp);
            public double? CincisingOverride => FactorOverride(CFactor.Cincising);
            public double? CvrOverride => FactorOverride(CFactor.Cvr);
            public double? CctOverride => FactorOverride(CFactor.Cct);
            public double? CFOverride => FactorOverride(CFactor.CF);
            public double? CVOverride => FactorOverride(CFactor.CV);

            private double? FactorOverride(CFactor factor)
            {
                CFactorInfo info = CData.Factors.Info(factor);
                // Ignore becomes 1.0; Calculate keeps its null Value; Override returns its stored
                // number.
                return info.UseOption == CFactorOption.Ignore ? 1.0 : info.Value;
            }

            //--------------------------------------------------------------------------------------

            public override void Write(BinaryWriter stream)
            {
                base.Write(stream);
                stream.Write(VERSION);
                stream.Write((short)CodeType);
                // The configuration is written as seven separate fields; Read rebuilds it with
                // With calls in this same order.
                ConfigurationParameters c = Configuration;
                stream.Write(c.UseBoltHoleReduction);
                stream.Write(c.NumBolts);
                stream.Write(c.BoltHoleDiameter);
                stream.Write(c.HasMultiPieceLams);
                stream.Write((short)c.NotchType);
                stream.Write(c.NotchDepth);
                stream.Write(c.NotchOffset);
                stream.Write((short)BeamType);
                stream.Write((short)LoadingPattern);
                stream.Write(TensionFlangeOnBottom);
                ReadFile.WriteNull(Lbi, stream);
                stream.Write(BearingLengthStart);
                stream.Write(BearingLengthEnd);
                stream.Write(CheckBearingAtStart);
                stream.Write(CheckBearingAtEnd);
                stream.Write(BearingForceIsVy);
                stream.Write(CalcStartShearAtD);
                stream.Write(CalcEndShearAtD);
                // CData is likewise flattened into its four plain settings here, with its factor
                // table written below.
                stream.Write((short)CData.MoistureCondition);
                stream.Write((short)CData.Temperature);
                stream.Write((short)CData.KM);
                stream.Write(CData.SlendernessLimitIncrease);
                // Every factor is written with its number, so a file stays readable when factors
                // are added.
                var factors = EnumHelpers.EnumerateEnum<CFactor>().Execute();
                // The factor count comes from the enum at write time and is stored as a short, so
                // Read knows how many records follow.
                stream.Write((short)factors.Count);
                foreach (CFactor factor in factors)
                {
                    // Info falls back to Calculate for a factor without an entry, so a record is
                    // written for every factor, calculated ones included.
                    CFactorInfo info = CData.Factors.Info(factor);
                    stream.Write((short)factor);
                    stream.Write((short)info.UseOption);
                    // Value is written through WriteNull, since only an overridden factor carries
                    // a number.
                    ReadFile.WriteNull(info.Value, stream);
                }
                stream.Write((short)ConditionTreatment);
                stream.Write(PolePileGroupCount);
                ReadFile.WriteNull(Ft, stream);
                ReadFile.WriteNull(Fcp, stream);
                stream.Write(NeglectBeamStringerSizeConstraints);
                stream.Write(VERSION);
            }

            public override void Read(BinaryReader stream, IReadReference project)
            {
                base.Read(stream, project);
                int version = ReadFile.CheckVersion(stream, "WoodParameters", VERSION);
                CodeType = (WoodCodes.Specification)stream.ReadInt16();
                // Default only supplies the starting object, since all seven fields are replaced;
                // the chained calls run left to right, so the reads follow the order Write used.
                Configuration = ConfigurationParameters.Default
                    .WithBoltHoleReduction(stream.ReadBoolean())
                    .WithNumBolts(stream.ReadInt32())
                    .WithBoltHoleDiameter(stream.ReadDouble())
                    .WithMultiPieceLams(stream.ReadBoolean())
                    .WithNotchType((NotchType)stream.ReadInt16())
                    .WithNotchDepth(stream.ReadDouble())
                    .WithNotchOffset(stream.ReadDouble());
                BeamType = (WoodBeamType)stream.ReadInt16();
                LoadingPattern = (LoadingPattern)stream.ReadInt16();
                TensionFlangeOnBottom = stream.ReadBoolean();
                Lbi = ReadFile.ReadNullDouble(stream);
                BearingLengthStart = stream.ReadDouble();
                BearingLengthEnd = stream.ReadDouble();
                CheckBearingAtStart = stream.ReadBoolean();
                CheckBearingAtEnd = stream.ReadBoolean();
                BearingForceIsVy = stream.ReadBoolean();
                CalcStartShearAtD = stream.ReadBoolean();
                CalcEndShearAtD = stream.ReadBoolean();
                // CData is rebuilt the same way; its Factors is still the default table at this
                // point.
                CData data = CData.Default
                    .WithMoisture((WoodMoisture)stream.ReadInt16())
                    .WithTemperature((WoodTemp)stream.ReadInt16())
                    .WithKM((WoodKM)stream.ReadInt16())
                    .WithSlendernessLimitIncrease(stream.ReadBoolean());
                CFactors factors = data.Factors;
                // The loop runs for the count stored in the file, not the current enum size. Each
                // record replaces only its own factor, so a factor with no record keeps its entry
                // from the default table (Cincising, Cr and CT ignored, others calculated).
                for (int count = stream.ReadInt16(); count > 0; count--)
                {
                    var factor = (CFactor)stream.ReadInt16();
                    var option = (CFactorOption)stream.ReadInt16();
                    double? value = ReadFile.ReadNullDouble(stream);
                    // Override takes value.Value, which Write supplied for overridden factors; any
                    // option other than Override and Ignore reads back as Calculate.
                    CFactorInfo info = option == CFactorOption.Override ? CFactorInfo.Override(value.Value)
                                     : option == CFactorOption.Ignore ? CFactorInfo.Ignore : CFactorInfo.Calculate;
                    // WithOverride stores every option, not only overrides, and replaces any
                    // existing entry for the factor.
                    factors = factors.WithOverride(factor, info);
                }
                // The finished table is attached once, after the loop, to the CData built from the
                // four plain settings.
                CData = data.WithFactors(factors);
                ConditionTreatment = (ConditionTreatment)stream.ReadInt16();
                PolePileGroupCount = stream.ReadInt32();
                Ft = ReadFile.ReadNullDouble(stream);
                Fcp = ReadFile.ReadNullDouble(stream);
                NeglectBeamStringerSizeConstraints = stream.ReadBoolean();
                // The trailing stamp must match the version read at the start, as Write ends with
                // it.
                ReadFile.DoubleCheckVersion(stream, version);
            }
        }
    }
}
