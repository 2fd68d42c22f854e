using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Engineering.Plate;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Units;
using IXRARIX.Data.TwoD;
using IXRARIX.VisualPlate.Data.Structure;

namespace IXRARIX.VisualPlate.Data.Reporting
{
    /// <summary>
    /// What the report tables read of the project's values.
    /// </summary>
    public static class ReportExtensions
    {
        #region Methods

        /// <summary>
        /// The point as "(x, y, z)" in the display length unit; the numbers carry no thousands
        /// separator.
        /// </summary>
        public static string Print(this IPoint3D p) =>
            "(" + IPoint3DExtensions.PrintLength(p.X) + ", " + IPoint3DExtensions.PrintLength(p.Y) + ", " + IPoint3DExtensions.PrintLength(p.Z) + ")";

        /// <summary>
        /// The largest element area of the refinement, with its unit.
        /// </summary>
        public static string Report(this MeshRefinement r) =>
            "Max Element Area " + Unit.show(ETUnit.AREA_LARGE_UNIT, r.MaximumElementArea, ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT);

        /// <summary>
        /// Where the plate has results: its corners in node order, then its centroid.
        /// </summary>
        public static IEnumerable<PlanarLocation> ResultLocations(this Plate plate) =>
            Enumerable.Range(0, plate.IsATriangle ? 3 : 4).Select(i => (PlanarLocation)i).Append(PlanarLocation.Centroid);

        #endregion
    }
}
