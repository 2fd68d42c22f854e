using IXRARIX.Core.Utility;
using IXRARIX.Core.Engineering;
using IXRARIX.Data.Load;
using IXRARIX.Data.Shapes;
using IXRARIX.Data.Annotations;
using IXRARIX.Data.Report.ReportMapping;
using IXRARIX.Data.Materials;
using IXRARIX.Core.Units;
using System.ComponentModel;

namespace IXRARIX.Data.Report
{
    /// <summary>
    /// Origin of a report definition: project, customer or IXRARIX.
    /// </summary>
    public enum Category
    {
        ProjectType,
        CustomerType,
        IXRARIXType
    }
}
