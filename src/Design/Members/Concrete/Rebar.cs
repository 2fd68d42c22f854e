using System;
using System.Collections.Generic;
using System.Linq;

namespace IXRARIX.Design.Members.Concrete
{
    /// <summary>
    /// Standard bar tables: ASTM A615 inch-pound sizes (#3 to #18) and CSA G30.18 metric sizes
    /// (10M to 55M). Diameters are in inches and areas in square inches (internal units).
    /// </summary>
    public static class Rebar
    {
        //------------------------------------------------------------------------------------------
        public static double RebarDiameter(RebarSize size) => sTable[size].Diameter;

        public static double RebarArea(RebarSize size) => sTable[size].Area;

        /// <summary>
        /// The size designation, "#4" or "15M".
        /// </summary>
        public static string Name(RebarSize size) => sTable[size].Name;

        public static bool IsMetric(RebarSize size) => size >= RebarSize.REBAR_10M;

        /// <summary>
        /// The bar of the other system closest in diameter; a size already in that system is kept.
        /// Example: #4 (12.7 mm) becomes 10M (11.3 mm), and 15M (16.0 mm) becomes #5 (15.9 mm).
        /// </summary>
        public static RebarSize ToMetric(RebarSize size) => IsMetric(size) ? size : Closest(size, metric: true);

        public static RebarSize ToImperial(RebarSize size) => IsMetric(size) ? Closest(size, metric: false) : size;

        /// <summary>
        /// The smallest bar of the system that size belongs to.
        /// </summary>
        public static RebarSize Smallest(RebarSize size) => IsMetric(size) ? RebarSize.REBAR_10M : RebarSize.REBAR_3;

        /// <summary>
        /// Drop-down maps, designation to size, for the property grids.
        /// </summary>
        public static IReadOnlyDictionary<string, Enum> ImperialSizeMap => sImperialMap;

        public static IReadOnlyDictionary<string, Enum> MetricSizeMap => sMetricMap;

        //------------------------------------------------------------------------------------------
        private static RebarSize Closest(RebarSize size, bool metric)
        {
            return sTable.Keys.Where(s => IsMetric(s) == metric)
                .OrderBy(s => Math.Abs(RebarDiameter(s) - RebarDiameter(size))).First();
        }

        /// <summary>
        /// A bar size's name, diameter and area, in inches.
        /// </summary>
        private class RebarData
        {
            public readonly string Name;
            public readonly double Diameter;
            public readonly double Area;

            public RebarData(string name, double diameter, double area)
            {
                Name = name;
                Diameter = diameter;
                Area = area;
            }
        }

        private static RebarData Imperial(string name, double diameter, double area)
            => new RebarData(name, diameter, area);

        private static RebarData Metric(string name, double diameterMM, double areaMM2)
            => new RebarData(name, diameterMM / 25.4, areaMM2 / (25.4 * 25.4));

        private static readonly Dictionary<RebarSize, RebarData> sTable = new Dictionary<RebarSize, RebarData>
        {
            { RebarSize.REBAR_3, Imperial("#3", 0.375, 0.11) },
            { RebarSize.REBAR_4, Imperial("#4", 0.500, 0.20) },
            { RebarSize.REBAR_5, Imperial("#5", 0.625, 0.31) },
            { RebarSize.REBAR_6, Imperial("#6", 0.750, 0.44) },
            { RebarSize.REBAR_7, Imperial("#7", 0.875, 0.60) },
            { RebarSize.REBAR_8, Imperial("#8", 1.000, 0.79) },
            { RebarSize.REBAR_9, Imperial("#9", 1.128, 1.00) },
            { RebarSize.REBAR_10, Imperial("#10", 1.270, 1.27) },
            { RebarSize.REBAR_11, Imperial("#11", 1.410, 1.56) },
            { RebarSize.REBAR_14, Imperial("#14", 1.693, 2.25) },
            { RebarSize.REBAR_18, Imperial("#18", 2.257, 4.00) },
            { RebarSize.REBAR_10M, Metric("10M", 11.3, 100.0) },
            { RebarSize.REBAR_15M, Metric("15M", 16.0, 200.0) },
            { RebarSize.REBAR_20M, Metric("20M", 19.5, 300.0) },
            { RebarSize.REBAR_25M, Metric("25M", 25.2, 500.0) },
            { RebarSize.REBAR_30M, Metric("30M", 29.9, 700.0) },
            { RebarSize.REBAR_35M, Metric("35M", 35.7, 1000.0) },
            { RebarSize.REBAR_45M, Metric("45M", 43.7, 1500.0) },
            { RebarSize.REBAR_55M, Metric("55M", 56.4, 2500.0) },
        };

        private static readonly IReadOnlyDictionary<string, Enum> sImperialMap =
            sTable.Keys.Where(s => !IsMetric(s)).ToDictionary(Name, s => (Enum)s);

        private static readonly IReadOnlyDictionary<string, Enum> sMetricMap =
            sTable.Keys.Where(IsMetric).ToDictionary(Name, s => (Enum)s);
    }
}
