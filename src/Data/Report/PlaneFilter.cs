/*
 * Picks the plate plane whose results a report table shows: the mid-plane, the top face, the
 * bottom face or all planes, as IReportTable.PlatePlaneFilter returns.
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
    public enum PlaneFilter
    {
        MidPlane,
        TopFace,
        BottomFace,
        AllPlanes
    }
}
