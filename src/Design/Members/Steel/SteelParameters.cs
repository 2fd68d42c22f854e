/*
 * Keeps the steel design settings of a member group in a mutable Builder nested in an otherwise
 * empty class. A Builder starts either from a load-case summary, which picks the AISC 360-22
 * strength or allowable form and fills in defaults, or as a field-by-field copy of another
 * Builder. Write stores the base data, then a version stamp, then the fields in a fixed order,
 * then the stamp again. Read consumes them in that same order, and the stream names no field, so
 * the two methods must change together.
 */
using System.IO;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Design.Members.Steel
{
    /// <summary>
    /// The steel design parameters of a member group. They are edited and saved through Builder.
    /// </summary>
    public sealed class SteelParameters
    {
        /// <summary>
        /// Private and empty, so no code outside the class can create a SteelParameters; the
        /// settings are held and saved by Builder.
        /// </summary>
        private SteelParameters()
        {
        }

        public sealed class Builder : ParametersBuilder
        {
            /// <summary>
            /// Written before and after the Builder's own fields; Read hands it to
            /// ReadFile.CheckVersion and checks the trailing copy with DoubleCheckVersion.
            /// </summary>
            private const int VERSION = 20180515;

            /// <summary>
            /// The newest AISC 360, in its strength form unless the loads only make sense for
            /// allowable design. Not composite, no seismic requirements, Ry of 1.1, no overrides.
            /// </summary>
            public Builder(LoadCaseSummary summary)
            {
                CodeType = summary.LRFDDesignMakesSense ? SteelCodes.Specification.AISC_360_22_LRFD : SteelCodes.Specification.AISC_360_22_ASD;
                CompositeBeamParameters = null;
                SeismicCompact2005 = SeismicCompact2005.NoRequirements;
                SeismicDuctileType = SeismicDuctility2010.Not;
                MaterialRy = 1.1;
                CheckConstrainedFTB = false;
                // Fy, Cb and HSStdes are not assigned here, so as nullable doubles they start
                // null, which means no override.
                TorsionParameters = TorsionParameters.Default;
            }

            /// <summary>
            /// TorsionParameters is immutable, so the copy may hold the same instance; changing it
            /// on either builder means assigning a new object from its With methods.
            /// </summary>
            public Builder(Builder other) : base(other)
            {
                CodeType = other.CodeType;
                CompositeBeamParameters = other.CompositeBeamParameters;
                SeismicCompact2005 = other.SeismicCompact2005;
                SeismicDuctileType = other.SeismicDuctileType;
                MaterialRy = other.MaterialRy;
                CheckConstrainedFTB = other.CheckConstrainedFTB;
                Fy = other.Fy;
                Cb = other.Cb;
                HSStdes = other.HSStdes;
                TorsionParameters = other.TorsionParameters;
            }

            public override MemberDesignType DesignType => MemberDesignType.Steel;

            public SteelCodes.Specification CodeType { get; set; }

            /// <summary>
            /// Null when the member is not a composite beam.
            /// </summary>
            public CompositeBeamParameters CompositeBeamParameters { get; set; }

            public SeismicCompact2005 SeismicCompact2005 { get; set; }
            public SeismicDuctility2010 SeismicDuctileType { get; set; }
            public double MaterialRy { get; set; }
            public bool CheckConstrainedFTB { get; set; }

            /// <summary>
            /// The overrides of the yield stress, the bending coefficient and the HSS design wall
            /// thickness; null when not overridden.
            /// </summary>
            public double? Fy { get; set; }
            public double? Cb { get; set; }
            public double? HSStdes { get; set; }

            public TorsionParameters TorsionParameters { get; set; }

            public override void Write(BinaryWriter stream)
            {
                base.Write(stream);
                stream.Write(VERSION);
                // Enums are stored as shorts and Read casts ReadInt16 back, so their numbers must
                // fit a short and keep their meaning between saves.
                stream.Write((short)CodeType);
                // WriteNull gets the object and a callback that writes its body; Read pairs it
                // with ReadFile.ReadNull and CompositeBeamParameters.Read.
                ReadFile.WriteNull(CompositeBeamParameters, () => CompositeBeamParameters.Write(stream), stream);
                stream.Write((short)SeismicCompact2005);
                stream.Write((short)SeismicDuctileType);
                stream.Write(MaterialRy);
                stream.Write(CheckConstrainedFTB);
                ReadFile.WriteNull(Fy, stream);
                ReadFile.WriteNull(Cb, stream);
                ReadFile.WriteNull(HSStdes, stream);
                TorsionParameters.Write(stream);
                stream.Write(VERSION);
            }

            public override void Read(BinaryReader stream, IReadReference project)
            {
                base.Read(stream, project);
                int version = ReadFile.CheckVersion(stream, "SteelParameters", VERSION);
                // Reads in the order Write used; the version returned by CheckVersion is the one
                // found in the stream, and DoubleCheckVersion compares it with the trailing stamp
                // after the last field.
                CodeType = (SteelCodes.Specification)stream.ReadInt16();
                CompositeBeamParameters = ReadFile.ReadNull(() => CompositeBeamParameters.Read(stream), stream);
                SeismicCompact2005 = (SeismicCompact2005)stream.ReadInt16();
                SeismicDuctileType = (SeismicDuctility2010)stream.ReadInt16();
                MaterialRy = stream.ReadDouble();
                CheckConstrainedFTB = stream.ReadBoolean();
                Fy = ReadFile.ReadNullDouble(stream);
                Cb = ReadFile.ReadNullDouble(stream);
                HSStdes = ReadFile.ReadNullDouble(stream);
                TorsionParameters = TorsionParameters.Read(stream);
                ReadFile.DoubleCheckVersion(stream, version);
            }
        }
    }
}
