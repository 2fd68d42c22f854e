using System.Collections.Immutable;

namespace IXRARIX.Design.Members.Wood
{
    /// <summary>
    /// The service conditions and adjustment-factor settings (the NDS C-factors) of a wood
    /// design group. Immutable; each With* returns a changed copy.
    /// </summary>
    public sealed class CData
    {
        /// <summary>
        /// Dry and cool service, seasoned wood (KM 2300), no slenderness increase, and the default
        /// factor table.
        /// </summary>
        public static CData Default { get; } = new CData(WoodMoisture.Dry, WoodTemp.Cool, WoodKM.TwentyThreeHundred, false, CFactors.Default);

        public WoodMoisture MoistureCondition { get; }
        public WoodTemp Temperature { get; }
        public WoodKM KM { get; }
        public bool SlendernessLimitIncrease { get; }
        public CFactors Factors { get; }

        private CData(WoodMoisture moisture, WoodTemp temperature, WoodKM km, bool slendernessLimitIncrease, CFactors factors)
        {
            MoistureCondition = moisture;
            Temperature = temperature;
            KM = km;
            SlendernessLimitIncrease = slendernessLimitIncrease;
            Factors = factors;
        }

        public CData WithMoisture(WoodMoisture v) => new CData(v, Temperature, KM, SlendernessLimitIncrease, Factors);
        public CData WithTemperature(WoodTemp v) => new CData(MoistureCondition, v, KM, SlendernessLimitIncrease, Factors);
        public CData WithKM(WoodKM v) => new CData(MoistureCondition, Temperature, v, SlendernessLimitIncrease, Factors);
        public CData WithSlendernessLimitIncrease(bool v) => new CData(MoistureCondition, Temperature, KM, v, Factors);
        public CData WithFactors(CFactors v) => new CData(MoistureCondition, Temperature, KM, SlendernessLimitIncrease, v);
    }

    //----------------------------------------------------------------------------------------------

    /// <summary>
    /// How each C-factor is used. A factor with no entry is calculated.
    /// </summary>
    public sealed class CFactors
    {
        /// <summary>
        /// Cincising, Cr and CT apply only to members that are incised, repetitive, or sheathed as
        /// NDS 4.3.8, 4.3.9 and 4.4.2 describe, which the design cannot see, so they start ignored.
        /// </summary>
        public static CFactors Default { get; } = new CFactors(ImmutableDictionary<CFactor, CFactorInfo>.Empty
            .Add(CFactor.Cincising, CFactorInfo.Ignore).Add(CFactor.Cr, CFactorInfo.Ignore).Add(CFactor.CT, CFactorInfo.Ignore));

        private readonly ImmutableDictionary<CFactor, CFactorInfo> mFactors;

        private CFactors(ImmutableDictionary<CFactor, CFactorInfo> factors) { mFactors = factors; }

        public CFactorInfo Info(CFactor factor) => mFactors.TryGetValue(factor, out CFactorInfo info) ? info : CFactorInfo.Calculate;

        public bool IsFactorOverriden(CFactor factor) => Info(factor).UseOption == CFactorOption.Override;

        public CFactors WithOverride(CFactor factor, CFactorInfo info) => new CFactors(mFactors.SetItem(factor, info));
    }

    //----------------------------------------------------------------------------------------------

    /// <summary>
    /// One C-factor setting: ignored (taken as 1.0), calculated by the design, or overridden with
    /// Value. Value is null unless the factor is overridden.
    /// </summary>
    public sealed class CFactorInfo
    {
        public static CFactorInfo Ignore { get; } = new CFactorInfo(CFactorOption.Ignore, null);
        public static CFactorInfo Calculate { get; } = new CFactorInfo(CFactorOption.Calculate, null);
        public static CFactorInfo Override(double value) => new CFactorInfo(CFactorOption.Override, value);

        public CFactorOption UseOption { get; }
        public double? Value { get; }

        private CFactorInfo(CFactorOption option, double? value)
        {
            UseOption = option;
            Value = value;
        }
    }
}
