/*
 * Sets what fraction of the page width a report table takes: full, half, one third or two thirds.
 */
using System;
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
    public enum TableWidthType
    {
        Full,
        Half,
        Third,
        TwoThirds
    }
}
