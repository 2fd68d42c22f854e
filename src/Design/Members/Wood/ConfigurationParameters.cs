/*
 * Carries seven settings that describe how a wood member is made and cut, in an immutable object;
 * each With method copies all seven and replaces one. WoodParameters.Builder writes the fields one
 * at a time and rebuilds the object on read by chaining these With methods from Default.
 */
namespace IXRARIX.Design.Members.Wood
{
    /// <summary>
    /// How a wood member is made and cut: bolt holes through its width, multiple-piece
    /// laminations, and an end notch. Immutable; each With* returns a changed copy.
    /// </summary>
    public sealed class ConfigurationParameters
    {
        /// <summary>
        /// No bolt holes (one 9/16 in. hole is offered when they are turned on), no multiple-piece
        /// laminations, no notch.
        /// </summary>
        public static ConfigurationParameters Default { get; } = new ConfigurationParameters(false, 1, 0.5625, false, NotchType.None, 0.0, 0.0);

        /// <summary>
        /// Turning this off leaves NumBolts and BoltHoleDiameter as they were, so turning it back
        /// on restores the last count and diameter.
        /// </summary>
        public bool UseBoltHoleReduction { get; }
        public int NumBolts { get; }
        public double BoltHoleDiameter { get; }
        public bool HasMultiPieceLams { get; }
        public NotchType NotchType { get; }
        /// <summary>
        /// Nothing here ties NotchDepth and NotchOffset to NotchType; each can hold any value
        /// whatever the notch type, and Default sets both to 0.0.
        /// </summary>
        public double NotchDepth { get; }
        public double NotchOffset { get; }

        /// <summary>
        /// Private, so every instance starts from Default and changes only through the With methods
        /// below.
        /// </summary>
        private ConfigurationParameters(bool useBoltHoleReduction, int numBolts, double boltHoleDiameter, bool hasMultiPieceLams,
                                        NotchType notchType, double notchDepth, double notchOffset)
        {
            UseBoltHoleReduction = useBoltHoleReduction;
            NumBolts = numBolts;
            BoltHoleDiameter = boltHoleDiameter;
            HasMultiPieceLams = hasMultiPieceLams;
            NotchType = notchType;
            NotchDepth = notchDepth;
            NotchOffset = notchOffset;
        }

        /// <summary>
        /// Each With passes the six other current values through in constructor order, so a new
        /// field must be added to all seven calls.
        /// </summary>
        public ConfigurationParameters WithBoltHoleReduction(bool v) => new ConfigurationParameters(v, NumBolts, BoltHoleDiameter, HasMultiPieceLams, NotchType, NotchDepth, NotchOffset);
        public ConfigurationParameters WithNumBolts(int v) => new ConfigurationParameters(UseBoltHoleReduction, v, BoltHoleDiameter, HasMultiPieceLams, NotchType, NotchDepth, NotchOffset);
        public ConfigurationParameters WithBoltHoleDiameter(double v) => new ConfigurationParameters(UseBoltHoleReduction, NumBolts, v, HasMultiPieceLams, NotchType, NotchDepth, NotchOffset);
        public ConfigurationParameters WithMultiPieceLams(bool v) => new ConfigurationParameters(UseBoltHoleReduction, NumBolts, BoltHoleDiameter, v, NotchType, NotchDepth, NotchOffset);
        public ConfigurationParameters WithNotchType(NotchType v) => new ConfigurationParameters(UseBoltHoleReduction, NumBolts, BoltHoleDiameter, HasMultiPieceLams, v, NotchDepth, NotchOffset);
        public ConfigurationParameters WithNotchDepth(double v) => new ConfigurationParameters(UseBoltHoleReduction, NumBolts, BoltHoleDiameter, HasMultiPieceLams, NotchType, v, NotchOffset);
        public ConfigurationParameters WithNotchOffset(double v) => new ConfigurationParameters(UseBoltHoleReduction, NumBolts, BoltHoleDiameter, HasMultiPieceLams, NotchType, NotchDepth, v);
    }
}
