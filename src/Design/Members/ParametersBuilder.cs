using System.IO;
using IXRARIX.Core.Interfaces;
using IXRARIX.Design.Members.KFactors;
using IXRARIX.Design.Members.Model;

namespace IXRARIX.Design.Members
{
    /// <summary>
    /// The design parameters of a group of members, as edited through UIDesignParameters. This
    /// base holds what every material shares; a subclass adds its code and options, and writes
    /// them after the common record (see Write). The copy constructor gives the working copy the
    /// grid edits: the values it shares are immutable.
    /// </summary>
    public abstract class ParametersBuilder
    {
        private const int VERSION = 20180515;

        protected ParametersBuilder()
        {
            StrongLimit = DeflectionLimit.StrongDefault;
            WeakLimit = DeflectionLimit.WeakDefault;
            Kz = KParameters.Default;
            Ky = KParameters.Default;
            LiveLoadReduction = 0.0;
            UseSeismicOverstrength = false;
            Enabled = true;
            CheckLevel = CheckLevel.ToFailure;
            Bracing = BracingParameters.Default;
            SizeConstraints = SizeConstraint.Default;
        }

        protected ParametersBuilder(ParametersBuilder other)
        {
            StrongLimit = other.StrongLimit;
            WeakLimit = other.WeakLimit;
            Kz = other.Kz;
            Ky = other.Ky;
            LiveLoadReduction = other.LiveLoadReduction;
            UseSeismicOverstrength = other.UseSeismicOverstrength;
            Enabled = other.Enabled;
            CheckLevel = other.CheckLevel;
            Bracing = other.Bracing;
            SizeConstraints = other.SizeConstraints;
        }

        public abstract MemberDesignType DesignType { get; }

        public DeflectionLimit StrongLimit { get; set; }
        public DeflectionLimit WeakLimit { get; set; }
        public KParameters Kz { get; set; }
        public KParameters Ky { get; set; }

        /// <summary>
        /// The live load reduction of the result cases the checks use (see Data.Load.LiveLoadReduction).
        /// </summary>
        public double LiveLoadReduction { get; set; }

        public bool UseSeismicOverstrength { get; set; }

        /// <summary>
        /// False when the members of the group are not checked.
        /// </summary>
        public bool Enabled { get; set; }

        public CheckLevel CheckLevel { get; set; }
        public BracingParameters Bracing { get; set; }
        public SizeConstraint SizeConstraints { get; set; }

        /// <summary>
        /// Writes the common record; an override writes its own record after calling this.
        /// </summary>
        public virtual void Write(BinaryWriter stream)
        {
            stream.Write(VERSION);
            StrongLimit.Write(stream);
            WeakLimit.Write(stream);
            Kz.Write(stream);
            Ky.Write(stream);
            stream.Write(LiveLoadReduction);
            stream.Write(UseSeismicOverstrength);
            stream.Write(Enabled);
            stream.Write((short)CheckLevel);
            Bracing.Write(stream);
            SizeConstraints.Write(stream);
            stream.Write(VERSION);
        }

        /// <summary>
        /// Reads what Write wrote; an override reads its own record after calling this.
        /// </summary>
        public virtual void Read(BinaryReader stream, IReadReference project)
        {
            int version = ReadFile.CheckVersion(stream, nameof(ParametersBuilder), VERSION);
            StrongLimit = DeflectionLimit.Read(stream);
            WeakLimit = DeflectionLimit.Read(stream);
            Kz = KParameters.Read(stream);
            Ky = KParameters.Read(stream);
            LiveLoadReduction = stream.ReadDouble();
            UseSeismicOverstrength = stream.ReadBoolean();
            Enabled = stream.ReadBoolean();
            CheckLevel = (CheckLevel)stream.ReadInt16();
            Bracing = BracingParameters.Read(stream);
            SizeConstraints = SizeConstraint.Read(stream);
            ReadFile.DoubleCheckVersion(stream, version);
        }
    }
}
