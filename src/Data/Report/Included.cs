/*
 * Lists which extreme values to include: max and min, only max, only min, max and min only when
 * the sign changes, or the single extreme.
 */
using IXRARIX.Core.Utility;
using IXRARIX.Core.Engineering;
using IXRARIX.Data.Load;
using IXRARIX.Data.Shapes;
using IXRARIX.Data.Annotations;
using IXRARIX.Data.Report.ReportMapping;
using IXRARIX.Data.Materials;
using IXRARIX.Core.Units;

namespace IXRARIX.Data.Report
{
    public enum Included
    {
        MaxAndMin,
        Max,
        Min,
        MaxAndMinIfSignChanges,
        Extreme
    }
}
