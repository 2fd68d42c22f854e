using System;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Engineering;
using IXRARIX.Data.Results;
using IXRARIX.Data.Load;
using IXRARIX.Data.Shapes;
using IXRARIX.Core.Database;
using IXRARIX.Data.Annotations;
using IXRARIX.Data.Report.ReportMapping;
using IXRARIX.Data.Materials;
using IXRARIX.Core.Units;
using IXRARIX.Data.Models;
using IXRARIX.Data.Project;

namespace IXRARIX.Data.Report
{
    /// <summary>
    /// Fraction of page width a table uses. Half and Third allow side-by-side tables.
    /// </summary>
    public enum TableWidthType
    {
        Full,
        Half,
        Third,
        TwoThirds
    }
}
