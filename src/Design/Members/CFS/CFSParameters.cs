using System.IO;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Design.Members.CFS
{
    /// <summary>
    /// The cold-formed steel design parameters of a member group, edited and saved through Builder.
    /// </summary>
    public static class CFSParameters
    {
        public sealed class Builder : ParametersBuilder
        {
            private const int VERSION = 20180515;

            /// <summary>
            /// The newest AISI S100, in its strength form unless the loads only make sense for
            /// allowable design. No braced flange (R of 1, K-phi of 0), spec buckling equations,
            /// no strength increase and no overrides.
            /// </summary>
            public Builder(LoadCaseSummary summary)
            {
                Specification = summary.LRFDDesignMakesSense ? ColdFormCodes.Specification.AISI_S100_16_LRFD : ColdFormCodes.Specification.AISI_S100_16_ASD;
                AllowColdWorkIncrease = false;
                BracedFlange = ColdFormCodes.BracedFlange.None;
                R = 1.0;
                Kf = 0.0;
                ElasticBuckling = false;
            }

            public Builder(Builder other) : base(other)
            {
                Specification = other.Specification;
                AllowColdWorkIncrease = other.AllowColdWorkIncrease;
                BracedFlange = other.BracedFlange;
                R = other.R;
                Kf = other.Kf;
                ElasticBuckling = other.ElasticBuckling;
                Cbz = other.Cbz;
                Cby = other.Cby;
                Cmz = other.Cmz;
                Cmy = other.Cmy;
            }

            public override MemberDesignType DesignType => MemberDesignType.ColdForm;

            public ColdFormCodes.Specification Specification { get; set; }
            public bool AllowColdWorkIncrease { get; set; }
            public ColdFormCodes.BracedFlange BracedFlange { get; set; }

            /// <summary>
            /// The moment reduction factor for a member with its tension flange braced.
            /// </summary>
            public double R { get; set; }

            /// <summary>
            /// The rotational stiffness (K-phi) the bracing gives the braced flange.
            /// </summary>
            public double Kf { get; set; }

            /// <summary>
            /// True for global buckling by elastic theory, false for the specification equations.
            /// </summary>
            public bool ElasticBuckling { get; set; }

            /// <summary>
            /// The overrides of the bending and moment coefficients; null when not overridden.
            /// </summary>
            public double? Cbz { get; set; }
            public double? Cby { get; set; }
            public double? Cmz { get; set; }
            public double? Cmy { get; set; }

            public override void Write(BinaryWriter stream)
            {
                base.Write(stream);
                stream.Write(VERSION);
                stream.Write((short)Specification);
                stream.Write(AllowColdWorkIncrease);
                stream.Write((short)BracedFlange);
                stream.Write(R);
                stream.Write(Kf);
                stream.Write(ElasticBuckling);
                ReadFile.WriteNull(Cbz, stream);
                ReadFile.WriteNull(Cby, stream);
                ReadFile.WriteNull(Cmz, stream);
                ReadFile.WriteNull(Cmy, stream);
                stream.Write(VERSION);
            }

            public override void Read(BinaryReader stream, IReadReference project)
            {
                base.Read(stream, project);
                int version = ReadFile.CheckVersion(stream, nameof(CFSParameters), VERSION);
                Specification = (ColdFormCodes.Specification)stream.ReadInt16();
                AllowColdWorkIncrease = stream.ReadBoolean();
                BracedFlange = (ColdFormCodes.BracedFlange)stream.ReadInt16();
                R = stream.ReadDouble();
                Kf = stream.ReadDouble();
                ElasticBuckling = stream.ReadBoolean();
                Cbz = ReadFile.ReadNullDouble(stream);
                Cby = ReadFile.ReadNullDouble(stream);
                Cmz = ReadFile.ReadNullDouble(stream);
                Cmy = ReadFile.ReadNullDouble(stream);
                ReadFile.DoubleCheckVersion(stream, version);
            }
        }
    }
}
