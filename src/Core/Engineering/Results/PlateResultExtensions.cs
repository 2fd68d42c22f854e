/*
 * Reads a plate's results at its corners, finds value ranges, and estimates results at any point
 * of the plate. Corners turns the indices 0 to n-1 into PlanarLocation values, which works because
 * Node1 to Node4 come first in that enum; a three-corner plate gives Node1 to Node3. The list
 * helpers read the corners only, while Range and GetRange also take the centroid. ResultAtPoint
 * blends the corner results by inverse squared distance into a new PlateResultLocation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Engineering.Plate;
using IXRARIX.Core.Units;

namespace IXRARIX.Core.Engineering.Results
{
    public static class PlateResultExtensions
    {
        //--------------------------------------------------------------------------
        /// <summary>
        /// The corner results in node order.
        /// </summary>
        public static IEnumerable<IPlateResultLocation> Corners(this IPlateResult result) =>
            Enumerable.Range(0, result.Plate.CornerPoints.Count()).Select(i => result[(PlanarLocation)i]);

        //--------------------------------------------------------------------------
        /// <summary>
        /// The corner results and then the centroid result.
        /// </summary>
        public static IEnumerable<IPlateResultLocation> Locations(this IPlateResult result) => result.Corners().Append(result[PlanarLocation.Centroid]);

        /// <summary>
        /// These lists leave the centroid out and follow the corner order of CornerPoints.
        /// </summary>
        public static IReadOnlyList<double> Displacements(this IPlateResult result, PlateDisplacement type) => result.Corners().Select(l => l[type]).ToList();

        public static IReadOnlyList<double> Forces(this IPlateResult result, PlateGlobalForce type) => result.Corners().Select(l => l[type]).ToList();

        public static IReadOnlyList<double> Stresses(this IPlateResult result, PlateGlobalStress type, PlatePlane plane) => result.Corners().Select(l => l[type, plane]).ToList();

        public static IReadOnlyList<double> Stresses(this IPlateResult result, PlatePrincipalStress type, PlatePlane plane) => result.Corners().Select(l => l[type, plane]).ToList();

        public static IReadOnlyList<double> BearingPressures(this IPlateResult result) => result.Corners().Select(l => l.BearingPressure).ToList();

        public static double BearingPressure(this IPlateResult result, PlanarLocation location) => result[location].BearingPressure;

        //--------------------------------------------------------------------------
        /// <summary>
        /// The range of a displacement over the corners and the centroid, named after the plate.
        /// </summary>
        public static ResultRange GetRange(this IPlateResult result, PlateDisplacement type) =>
            Range(result, l => l[type], ETUnit.LENGTH_SMALL_UNIT);

        /// <summary>
        /// The centroid is always appended to the corners, so the value list is never empty and Max
        /// and Min have something to work on.
        /// </summary>
        internal static ResultRange Range(IPlateResult result, Func<IPlateResultLocation, double> value, ETUnit unit)
        {
            var values = result.Locations().Select(value).ToList();
            return new ResultRange(values.Max(), values.Min(), unit, result.Plate.Name);
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// The results at a point of the plate, weighted from the corners by inverse squared
        /// distance; at a corner, that corner's results.
        /// </summary>
        public static IPlateResultLocation ResultAtPoint(this IPlateResult result, double x, double y, double z)
        {
            // Weight i belongs to corner i, because CornerPoints and Corners both run in node
            // order.
            var corners = result.Plate.CornerPoints.ToList();
            var weights = new double[corners.Count];
            for (int i = 0; i < corners.Count; i++)
            {
                double dx = corners[i].X - x, dy = corners[i].Y - y, dz = corners[i].Z - z;
                double d2 = dx * dx + dy * dy + dz * dz;
                // A point within 1e-9 of a corner (squared distance below 1e-18) takes that
                // corner's results unchanged, so 1 / d2 never divides by zero or by a vanishing
                // number.
                if (d2 < 1e-18)
                    return result[(PlanarLocation)i];
                // For two corners at distances 1 and 2 with values 10 and 20, the weights are 1
                // and 0.25, the total is 1.25, and the blend is (10 + 5) / 1.25 = 12.
                weights[i] = 1.0 / d2;
            }
            double total = weights.Sum();
            var locations = result.Corners().ToList();
            // The von Mises value of the new location is worked out from the blended stresses
            // rather than blended itself, since PlateResultLocation derives it on each read.
            return new PlateResultLocation(
                Enum.GetValues<PlateDisplacement>().Select(d => Weighted(weights, locations, total, l => l[d])).ToArray(),
                Enum.GetValues<PlateGlobalForce>().Select(f => Weighted(weights, locations, total, l => l[f])).ToArray(),
                Stresses(weights, locations, total, (l, c, p) => l[(PlateGlobalStress)c, p]),
                Stresses(weights, locations, total, (l, c, p) => l[(PlateLocalStress)c, p]),
                Weighted(weights, locations, total, l => l.BearingPressure));
        }

        private static double Weighted(double[] weights, List<IPlateResultLocation> locations, double total, Func<IPlateResultLocation, double> value) =>
            Enumerable.Range(0, weights.Length).Sum(i => weights[i] * value(locations[i])) / total;

        /// <summary>
        /// Builds the 3 by 3 table in PlateResultLocation's layout, one row per PlatePlane and
        /// columns SigmaX, SigmaY, TauXY, so c is cast to the stress enum by the caller's function.
        /// </summary>
        private static double[,] Stresses(double[] weights, List<IPlateResultLocation> locations, double total, Func<IPlateResultLocation, int, PlatePlane, double> value)
        {
            var s = new double[3, 3];
            foreach (var plane in Enum.GetValues<PlatePlane>())
                for (int c = 0; c < 3; c++)
                    s[(int)plane, c] = Weighted(weights, locations, total, l => value(l, c, plane));
            return s;
        }
    }
}
