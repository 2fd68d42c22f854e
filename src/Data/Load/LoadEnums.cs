using System;
using System.Globalization;

namespace IXRARIX.Data.Load
{
    /// <summary>
    /// The kinds of load of ASCE 7.
    /// </summary>
    public enum LoadSource
    {
        Dead_Loads,
        Live_Loads,
        Roof_Live_Loads,
        Snow_Loads,
        Rain_Loads,
        Wind_Loads,
        Seismic_Loads,
        Other_Loads
    }

    /// <summary>
    /// What a load combination is used for.
    /// </summary>
    public enum CombinationType
    {
        Strength,
        Allowable,
        NoDesign,
        Deflections,
        AllowableAndDeflections
    }

    /// <summary>
    /// The ASCE 7 risk categories.
    /// </summary>
    public enum RiskCategory
    {
        I,
        II,
        III,
        IV
    }

    /// <summary>
    /// The ASCE 7 seismic design categories.
    /// </summary>
    public enum SeismicDesignCategory
    {
        A,
        B,
        C,
        D,
        E,
        F
    }

    /// <summary>
    /// The ways of finding the fundamental period of a building (ASCE 7 §12.8.2).
    /// </summary>
    public enum PeriodCalculation
    {
        Eqn_12_8_7
    }

    /// <summary>
    /// The criteria that code load combinations are built from (the project's criteria
    /// implement it).
    /// </summary>
    public interface ICodeCombinationCriteria
    {
    }

    /// <summary>
    /// Display names of the load enums.
    /// </summary>
    public static class LoadUtilities
    {
        /// <summary>
        /// The name used in load helpers and in the user load file ("Dead", "Live"...).
        /// </summary>
        public static string LoadHelperSourceName(LoadSource source)
        {
            switch (source)
            {
                case LoadSource.Dead_Loads: return "Dead";
                case LoadSource.Live_Loads: return "Live";
                case LoadSource.Roof_Live_Loads: return "Roof Live";
                case LoadSource.Snow_Loads: return "Snow";
                case LoadSource.Rain_Loads: return "Rain";
                case LoadSource.Wind_Loads: return "Wind";
                case LoadSource.Seismic_Loads: return "Seismic";
                case LoadSource.Other_Loads: return "Other";
                default: throw new ArgumentOutOfRangeException(nameof(source), source, Core.Properties.Resources.AddedANewEnumValue);
            }
        }

        /// <summary>
        /// The ASCE 7 symbol of the source ("D", "L", "Lr"...).
        /// </summary>
        public static string LoadSourceNameShort(LoadSource source)
        {
            switch (source)
            {
                case LoadSource.Dead_Loads: return "D";
                case LoadSource.Live_Loads: return "L";
                case LoadSource.Roof_Live_Loads: return "Lr";
                case LoadSource.Snow_Loads: return "S";
                case LoadSource.Rain_Loads: return "R";
                case LoadSource.Wind_Loads: return "W";
                case LoadSource.Seismic_Loads: return "E";
                case LoadSource.Other_Loads: return "O";
                default: throw new ArgumentOutOfRangeException(nameof(source), source, Core.Properties.Resources.AddedANewEnumValue);
            }
        }

        public static string CombinationTypeName(CombinationType type)
        {
            switch (type)
            {
                case CombinationType.Strength: return "Strength (LRFD)";
                case CombinationType.Allowable: return "Allowable (ASD)";
                case CombinationType.NoDesign: return "No Design";
                case CombinationType.Deflections: return "Deflections";
                case CombinationType.AllowableAndDeflections: return "ASD and Deflections";
                default: throw new ArgumentOutOfRangeException(nameof(type), type, Core.Properties.Resources.AddedANewEnumValue);
            }
        }

        public static string Name(PeriodCalculation calculation)
        {
            switch (calculation)
            {
                case PeriodCalculation.Eqn_12_8_7: return "Approximate Period, Eq. 12.8-7";
                default: throw new ArgumentOutOfRangeException(nameof(calculation), calculation, Core.Properties.Resources.AddedANewEnumValue);
            }
        }
    }

    /// <summary>
    /// A live load reduction as the fraction the live load is reduced by, and its display name
    /// ("None", "40%").
    /// </summary>
    public static class LiveLoadReduction
    {
        public static string Name(double reduction)
        {
            return reduction == 0.0 ? "None" : (reduction * 100.0).ToString("0.##", CultureInfo.InvariantCulture) + "%";
        }

        /// <summary>
        /// The reduction of a name made by Name.
        /// </summary>
        public static double Parse(string name)
        {
            if (name == "None")
                return 0.0;
            return double.Parse(name.TrimEnd('%'), NumberStyles.Float, CultureInfo.InvariantCulture) / 100.0;
        }
    }
}
