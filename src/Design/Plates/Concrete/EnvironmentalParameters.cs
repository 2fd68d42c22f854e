namespace IXRARIX.Design.Plates.Concrete
{
    /// <summary>
    /// The ACI 350 inputs of an environmental engineering structure: the exposure, which sets the
    /// durability limits on the steel stress, and the restraint against shrinkage and temperature
    /// movement. Immutable, compared by reference.
    /// </summary>
    public sealed class EnvironmentalParameters
    {
        public static EnvironmentalParameters Default { get; } = new EnvironmentalParameters(EnvironmentalExposure.Normal, EnvironmentalRestraint.Normal);

        public EnvironmentalParameters(EnvironmentalExposure exposure, EnvironmentalRestraint restraint)
        {
            Exposure = exposure;
            Restraint = restraint;
        }

        public EnvironmentalExposure Exposure { get; }
        public EnvironmentalRestraint Restraint { get; }

        public EnvironmentalParameters WithExposure(EnvironmentalExposure exposure) { return new EnvironmentalParameters(exposure, Restraint); }
        public EnvironmentalParameters WithRestraint(EnvironmentalRestraint restraint) { return new EnvironmentalParameters(Exposure, restraint); }
    }
}
