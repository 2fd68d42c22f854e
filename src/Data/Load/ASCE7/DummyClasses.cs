/*
 * Holds read-only result objects for seismic load calculations, shown through UIObject's
 * attribute-driven property display: a design category summary, a vertical distribution of forces
 * with per-level rows and a table export, and building period results. Each object receives every
 * value in its constructor and exposes it through get-only properties, so nothing is recalculated
 * after construction. The DisplayName, Category, Description and Units attributes on each property
 * control how it is labelled and formatted. DesignCategory adds a footnote to one displayed value,
 * and DistributionOfForces orders its levels and builds a DataTable whose columns and cells are
 * matched by position.
 */
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data.Report;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

namespace IXRARIX.Data.Load.ASCE7
{
    #region Design Category
    /// <summary>
    /// Stores site coefficients, spectral accelerations and category results exactly as the caller
    /// passes them; the class derives none of them.
    /// </summary>
    [DisplayName("Seismic Design Category")]
    public class DesignCategory : UIObject
    {
        /// <summary>
        /// Optional note that DisplayValue appends only to Fv's text; when it is null, empty or
        /// whitespace, Fv is shown unchanged.
        /// </summary>
        private string mFvFootnote;

        public DesignCategory(double fa, double fv, string fvFootnote,
            double sms, double sm1, double sds, double sd1,
            string risk, SeismicDesignCategory sdc,
            SeismicDesignCategory sdcShort, SeismicDesignCategory sdcLong)
        {
            Fa = fa;
            Fv = fv;
            mFvFootnote = fvFootnote;

            SMS = sms;
            SM1 = sm1;

            SDS = sds;
            SD1 = sd1;

            RiskCategory = risk;
            SDC = sdc;

            SDC_Short = sdcShort;
            SDC_Long = sdcLong;
        }

        [DisplayName("Fa")]
        [Category("Maximum Considered Earthquake")]
        [Description("The short-period site coefficient.")]
        [Units(ETUnit.UNITLESS_UNIT)]
        public double Fa { get; }

        [DisplayName("Fv")]
        [Category("Maximum Considered Earthquake")]
        [Description("The long-period site coefficient.")]
        [Units(ETUnit.UNITLESS_UNIT)]
        public double Fv { get; }

        [DisplayName("SMs, g")]
        [Category("Maximum Considered Earthquake")]
        [Description("The site modified maximum considered earthquake spectral response acceleration at short periods, 5% damped.")]
        [Units(ETUnit.UNITLESS_UNIT)]
        public double SMS { get; }

        [DisplayName("SM1, g")]
        [Category("Maximum Considered Earthquake")]
        [Description("The site modified maximum considered earthquake spectral response acceleration at a 1-second period, 5% damped.")]
        [Units(ETUnit.UNITLESS_UNIT)]
        public double SM1 { get; }

        [DisplayName("SDs, g")]
        [Category("Design Spectral Response")]
        [Description("The design spectral response acceleration at short periods, 5% damped.")]
        [Units(ETUnit.UNITLESS_UNIT)]
        public double SDS { get; }

        [DisplayName("SD1, g")]
        [Category("Design Spectral Response")]
        [Description("The design spectral response acceleration at a 1-second period, 5% damped.")]
        [Units(ETUnit.UNITLESS_UNIT)]
        public double SD1 { get; }

        [DisplayName("Risk Category")]
        [Category("Seismic Design Category")]
        [Description("The Risk Category assigned to the structure.")]
        public string RiskCategory { get; }

        /// <summary>
        /// The raw enum properties below are hidden from browsing, so these string wrappers are
        /// what gets displayed, each using the enum's nice name.
        /// </summary>
        [DisplayName("SDC")]
        [Category("Seismic Design Category")]
        [Description("The seismic design category of the structure.")]
        public string SDCDisplay => (SDC.GetNiceName());

        [DisplayName("SDC - Short Period")]
        [Category("Seismic Design Category")]
        [Description("The seismic design category of the structure, based on SDs.")]
        public string SDCShortDisplay => (SDC_Short.GetNiceName());

        [DisplayName("SDC - 1-second Period")]
        [Category("Seismic Design Category")]
        [Description("The seismic design category of the structure, based on SD1.")]
        public string SDCLongDisplay => (SDC_Long.GetNiceName());

        /// <summary>
        /// SDC is passed in separately from SDC_Short and SDC_Long; the constructor does not
        /// combine the two into the overall category.
        /// </summary>
        [Browsable(false)]
        public SeismicDesignCategory SDC { get; }
        [Browsable(false)]
        public SeismicDesignCategory SDC_Short { get; }
        [Browsable(false)]
        public SeismicDesignCategory SDC_Long { get; }
        
        /// <summary>
        /// Lets the base class format the value first and then changes only Fv; for example, with
        /// footnote "a", a base text of "1.2" becomes "1.2 (a)". Every other property passes
        /// through unchanged.
        /// </summary>
        public override string DisplayValue(string propertyName, bool showUnit)
        {
            var value = base.DisplayValue(propertyName, showUnit);

            if (propertyName == nameof(Fv))
            {
                if (!string.IsNullOrWhiteSpace(mFvFootnote))
                    value += $" ({mFvFootnote})";
            }

            return value;
        }
    }
    #endregion Design Category

    #region Distribution Of Forces
    [DisplayName("Distribution of Forces")]
    public class DistributionOfForces : UIObject
    {
        /// <summary>
        /// One row of the vertical distribution; WHk, Cv and F are stored as given and are not
        /// checked against one another here.
        /// </summary>
        public class ForceAtLevel : UIObject
        {
            public ForceAtLevel(int level, double w, double h, double whk, double cv, double f)
            {
                Level = level;
                W = w;
                H = h;
                WHk = whk;
                Cv = cv;
                F = f;
            }

            [Description("The level within the structure.")]
            public string Name => $"Level {Level + 1}";

            [Browsable(false)]
            public int Level { get; }

            [DisplayName("wx")]
            [Description("The portion of the total effective seismic weight at each level.")]
            [Units(ETUnit.FORCE_UNIT)]
            public double W { get; }

            [DisplayName("hx")]
            [Description("The height from the base to the indicated level.")]
            [Units(ETUnit.LENGTH_LARGE_UNIT)]
            public double H { get; }

            [DisplayName("wx*hx^k")]
            [Description("The numerator of the Cvx factor at the indicated level.")]
            [Units(ETUnit.UNITLESS_UNIT)]
            public double WHk { get; }

            [DisplayName("Cvx")]
            [Description("The vertical distribution factor, Cvx, at the indicated level.")]
            [Units(ETUnit.UNITLESS_UNIT)]
            public double Cv { get; }

            [DisplayName("Fx")]
            [Description("The laterial seismic force at the indicated level.")]
            [Units(ETUnit.FORCE_UNIT)]
            [Format(ETUnitFormat.NICE_UNIT, -1)]
            public double F { get; }
        }

        /// <summary>
        /// Backing values for T, Kexponent, V and SumWHk; these summary values apply to the whole
        /// structure, while per-level values live in Forces.
        /// </summary>
        private readonly double mT;
        private readonly double mK;
        private readonly double mBaseShear;
        private readonly double mSum_whk;

        public DistributionOfForces(double t, double k, double baseShear, double sum_whk, IReadOnlyList<ForceAtLevel> forces)
        {
            mT = t;
            mK = k;
            mBaseShear = baseShear;
            mSum_whk = sum_whk;

            // Sorts levels top-down: input levels 0, 1 and 2 enumerate as 2, 1, 0, shown as Level
            // 3, Level 2, Level 1. The LINQ ordering is deferred, so each enumeration reads the
            // passed list again, and later changes to that list show up here.
            Forces = forces.OrderByDescending(f => f.Level);
        }

        [Browsable(false)]
        public IOrderedEnumerable<ForceAtLevel> Forces { get; }
        
        [DisplayName("Period, T")]
        [Description("The approximate fundamental period of the structure.")]
        [Units(ETUnit.TIME_UNIT)]
        public double T => mT;

        [DisplayName("k")]
        [Description("The distribution exponent based on the structure's period.")]
        [Units(ETUnit.UNITLESS_UNIT)]
        public double Kexponent => mK;

        [DisplayName("Seismic Base Shear, V")]
        [Description("The total design seismic shear force at the base of the structure.")]
        [Units(ETUnit.FORCE_UNIT)]
        public double V => mBaseShear;

        [DisplayName("Sum( wi*hi^k )")]
        [Description("The denominator of the Cvx factor.")]
        [Units(ETUnit.UNITLESS_UNIT)]
        public double SumWHk => mSum_whk;

        /// <summary>
        /// Returns the same category for every property name, so all properties fall under one
        /// group.
        /// </summary>
        public override string Category(string propertyName) => "Distribution of Forces";
        
        /// <summary>
        /// Builds one row per level in Forces order, which makes the table's first row the top
        /// level.
        /// </summary>
        public DataTable GetForcesTable()
        {
            return Utilities.GetDataTable(
                "Vertical Distribution of Forces",
                TableColumns,
                Forces.Select(SingleRow));
        }

        /// <summary>
        /// Because this is expression-bodied, each access builds a new array, and SingleRow reads
        /// it once per cell. Column order must match the cell order in SingleRow, because cells are
        /// tied to columns by index. The Name column has no unit.
        /// </summary>
        private static IReadOnlyList<ITableColumn> TableColumns =>
            new TableColumn[] {
                new TableColumn("Name", (string)null, true, false),
                new TableColumn("wx", ETUnit.FORCE_UNIT, true, false),
                new TableColumn("hx", ETUnit.LENGTH_LARGE_UNIT, true, false),
                new TableColumn("wx*hx^k", ETUnit.UNITLESS_UNIT, true, false),
                new TableColumn("Cv", ETUnit.UNITLESS_UNIT, true, false),
                new TableColumn("Force", ETUnit.FORCE_UNIT, true, false) };

        /// <summary>
        /// Pairs each cell with its column through the running index i, so cell n always uses
        /// column n. If a column is added or reordered without the same change here, cells either
        /// land under the wrong heading or the index runs past the array.
        /// </summary>
        private static TableCell[] SingleRow(ForceAtLevel f)
        {
            var i = 0;

            return new TableCell[] {
                new TableCell(TableColumns[i++], f.Name, ""),
                new TableCell(TableColumns[i++], f.W, ""),
                new TableCell(TableColumns[i++], f.H, ""),
                new TableCell(TableColumns[i++], f.WHk, ""),
                new TableCell(TableColumns[i++], f.Cv, ""),
                new TableCell(TableColumns[i++], f.F, "")
            };
        }
    }
    #endregion

    #region Period classes
    #region Base Period class
    /// <summary>
    /// Base result for period calculations: the mode enum is turned into display text once at
    /// construction, and Ta is kept as given.
    /// </summary>
    [DisplayName("Building Period")]
    public class Period : UIObject
    {
        public Period(PeriodCalculation mode, double ta)
        {
            Mode = LoadUtilities.Name(mode);
            Ta = ta;
        }

        [DisplayName("Calculation Mode")]
        [Description("The method used to calculate the approximate fundamental period of the structure.")]
        [Category("Building Period")]
        public string Mode { get; }

        [DisplayName("Period, Ta")]
        [Description("The approximate fundamental period of the structure.")]
        [Category("Building Period")]
        [Units(ETUnit.TIME_UNIT)]
        public double Ta { get; }
    }
    #endregion

    #region Period methods
    /// <summary>
    /// Always reports PeriodCalculation.Eqn_12_8_7 as its mode. Ta is passed in and is not computed
    /// from Ct, Hn and x here, so the caller must keep the four values consistent.
    /// </summary>
    [DisplayName("Building Period")]
    public class ApproximatePeriodMethod : Period
    {
        public ApproximatePeriodMethod(double ta, double ct, double hn, double x) : base(PeriodCalculation.Eqn_12_8_7, ta)
        {
            Ct = ct;
            Hn = hn;
            CTExponent = x;
        }
        
        [DisplayName("CT")]
        [Description("The building period coefficient.")]
        [Category("Details")]
        [Units(ETUnit.UNITLESS_UNIT)]
        public double Ct { get; }

        [DisplayName("Structure Height, hn")]
        [Description("The total height of the structure.")]
        [Category("Details")]
        [Units(ETUnit.LENGTH_LARGE_UNIT)]
        public double Hn { get; }

        [DisplayName("x")]
        [Description("The building period exponent value.")]
        [Category("Details")]
        [Units(ETUnit.UNITLESS_UNIT)]
        public double CTExponent { get; }
    }
    #endregion Period methods
    #endregion Period classes
}
