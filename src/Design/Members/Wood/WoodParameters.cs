/*
 * Defines wood design choices: loading pattern, member type, moisture, temperature, treatment,
 * C-factor handling and notch type. It also declares a read-only parameter contract holding
 * service conditions, notch geometry and optional factor overrides.
 */
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Units;
using IXRARIX.Data.Shapes;

namespace IXRARIX.Design.Members.Wood
{
    public enum LoadingPattern { Uniform, PointAtEnd, PointAtCenterNoSupport, PointAtCenterWithSupport, TwoPointsNoSupport, TwoPointsWithSupport, ThreePointsWithSupport, FourPointsWithSupport, FivePointsWithSupport, SixPointsWithSupport, SevenOrMorePointsWithSupport, EqualEndMoments, Other };

    public enum WoodMemberType { VisualLumber, MechanicalLumber, Timber, Glulam, Post, SCL };
    public enum WoodKM { TwelveHundred, TwentyThreeHundred };
    public enum WoodMoisture { Dry, Wet };
    public enum WoodTemp { Cool, Warm, Hot };
    public enum ConditionTreatment { AirDried, KilnDried, BoultonDrying, SteamingNormal, SteamingMarine }

    /// <summary>
    /// For each factor, a choice between ignoring it, calculating it, or overriding it with a
    /// supplied value.
    /// </summary>
    public enum CFactorOption
    {
        Ignore,

        Calculate,

        Override
    }

    public enum NotchType { None, TensionFace, CompressionFace }

    public interface IWoodParameters
    {
        WoodMoisture MoistureCondition { get; }
        WoodTemp Temperature { get; }
        ConditionTreatment ConditionTreatment { get; }
        double? LengthBetweenInflections { get; }
        NotchType NotchType { get; }
        double NotchDepth { get; }
        double NotchOffset { get; }
        /// <summary>
        /// Each override is a nullable double, so it can be left unset rather than forced to a
        /// number.
        /// </summary>
        double? CMOverride { get; }
        double? CtempOverride { get; }
        double? CincisingOverride { get; }
        double? CvrOverride { get; }
        double? CctOverride { get; }
        double? CFOverride { get; }
        double? CVOverride { get; }
    }

    /// <summary>
    /// Lists the adjustment factors by symbol, 17 members numbered 0 to 16 in declared order.
    /// </summary>
    public enum CFactor { CF, CI, CL, CM, CP, CT, CV, Cc, Ccs, Cct, Cfu, Cincising, Cls, Cr, Ctemp, Cvr, Cb }
}
