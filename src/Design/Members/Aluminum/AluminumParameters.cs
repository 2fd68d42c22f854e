using System.IO;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Design.Members.Aluminum
{
    /// <summary>
    /// The aluminum design parameters of a member group, edited and saved through Builder.
    /// </summary>
    public static class AluminumParameters
    {
        public sealed class Builder : ParametersBuilder
        {
            private const int VERSION = 20180515;

            /// <summary>
            /// No material overrides and no heat-affected zone. The load summary is taken for the
            /// factory's common call; nothing here depends on it.
            /// </summary>
            public Builder(LoadCaseSummary summary)
            {
                MaterialOverrides = AluminumMaterialOverrides.Default;
                HeatAffectedZone = HeatAffectedZone.None;
            }

            public Builder(Builder other) : base(other)
            {
                MaterialOverrides = other.MaterialOverrides;
                HeatAffectedZone = other.HeatAffectedZone;
            }

            public override MemberDesignType DesignType => MemberDesignType.Aluminum;

            public AluminumMaterialOverrides MaterialOverrides { get; set; }

            /// <summary>
            /// The part of the member weakened by welding.
            /// </summary>
            public HeatAffectedZone HeatAffectedZone { get; set; }

            public override void Write(BinaryWriter stream)
            {
                base.Write(stream);
                stream.Write(VERSION);
                MaterialOverrides.Write(stream);
                HeatAffectedZone.Write(stream);
                stream.Write(VERSION);
            }

            public override void Read(BinaryReader stream, IReadReference project)
            {
                base.Read(stream, project);
                int version = ReadFile.CheckVersion(stream, nameof(AluminumParameters), VERSION);
                MaterialOverrides = new AluminumMaterialOverrides(stream);
                HeatAffectedZone = new HeatAffectedZone(stream);
                ReadFile.DoubleCheckVersion(stream, version);
            }
        }
    }
}
