using System;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Engineering.Plate;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Mesher;
using IXRARIX.Core.Pipeline;

namespace IXRARIX.FEA.LoadGeneration
{
    /// <summary>
    /// An area load as the generator reads it.
    /// </summary>
    public interface IAreaLoad
    {
        int ID { get; }

        string Name { get; }

        /// <summary>
        /// The regions the load covers, each with its holes.
        /// </summary>
        IEnumerable<IMeshArea> Regions { get; }

        /// <summary>
        /// The pressure over the regions, as a force per area along global Z: p0 + px x + py y.
        /// </summary>
        void PressurePlane(out double p0, out double px, out double py);
    }

    /// <summary>
    /// How hard the generator works; every setting gives the same loads.
    /// </summary>
    public enum Performance
    {
        Normal
    }

    /// <summary>
    /// A plate that takes area loads, with the ID its loads carry.
    /// </summary>
    public class IDPlate
    {
        public IDPlate(IPlate plate, int id)
        {
            Plate = plate;
            ID = id;
        }

        public IPlate Plate { get; }

        public int ID { get; }
    }

    /// <summary>
    /// A line that would take a share of an area load spanning one or two ways; the generator
    /// puts area loads on plates only.
    /// </summary>
    public class IDLine
    {
    }

    /// <summary>
    /// Puts one area load on plates: the load's region is clipped against each plate and the
    /// pressure integrated over the part each plate covers, giving an AreaPlateLoad with the same
    /// force and moments. One generator serves one load and may run beside the others.
    /// </summary>
    public class AreaLoadGenerator<TLoad, TLine, TPlate> where TLoad : IAreaLoad where TPlate : IDPlate
    {
        private readonly Func<TLoad, IEnumerable<IMeshArea>> mRegions;
        private readonly List<PipelineError> mErrors = new List<PipelineError>();
        private readonly List<string> mWarnings = new List<string>();
        private readonly List<AreaPlateLoad> mPlateLoads = new List<AreaPlateLoad>();
        private double mP0, mPx, mPy;

        /// <param name="regions">the regions the load covers; null takes the load's Regions</param>
        /// <param name="criteria">the project criteria; area loads on plates need none of them</param>
        public AreaLoadGenerator(TLoad load, Func<TLoad, IEnumerable<IMeshArea>> regions, ILoadCriteria criteria)
        {
            Load = load;
            mRegions = regions;
        }

        public TLoad Load { get; }

        public IReadOnlyList<PipelineError> Errors => mErrors;

        public IEnumerable<string> Warnings => mWarnings;

        public IEnumerable<AreaPlateLoad> PlateLoads => mPlateLoads;

        //--------------------------------------------------------------------------
        /// <summary>
        /// Makes the plate loads afresh; false (with Errors) when a region cannot be clipped.
        /// </summary>
        public bool GenerateLoads(IEnumerable<TPlate> plates, IEnumerable<TLine> lines, Performance performance, Action checkCancel)
        {
            mErrors.Clear();
            mWarnings.Clear();
            mPlateLoads.Clear();
            var regions = (mRegions != null ? mRegions(Load) : Load.Regions)?.ToList() ?? new List<IMeshArea>();
            Load.PressurePlane(out mP0, out mPx, out mPy);

            foreach (var plate in plates)
            {
                checkCancel();
                var outline = new Polygon3D(plate.Plate.CornerPoints);
                var pieces = new List<Tuple<Polygon3D, List<Polygon3D>>>();
                foreach (var region in regions)
                {
                    if (!Polygon3DClipper.Default.Intersect(outline, region.Boundary, out List<Polygon3D> common))
                        continue;
                    var cut = Polygon3DClipper.Default.Subtract(common, region.Holes);
                    if (cut == null)
                    {
                        mErrors.Add(new PipelineError("Area load " + Load.Name + " could not be put on the plates.", "Its region could not be clipped against plate " + plate.Plate.Name + "."));
                        return false;
                    }
                    pieces.AddRange(cut);
                }
                if (pieces.Count > 0)
                    AddPlateLoad(plate, outline, pieces);
            }

            if (!mPlateLoads.Any())
                mWarnings.Add("Area load " + Load.Name + " falls on no plate.");
            return true;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// The pressure's force F and first moments Sx, Sy over the pieces, and the linear
        /// pressure over the plate with the same three: a + b(x - xc) + c(y - yc) about the
        /// plate's centroid, where aA = F and the plate's second moments give b and c.
        /// </summary>
        private void AddPlateLoad(TPlate plate, Polygon3D outline, List<Tuple<Polygon3D, List<Polygon3D>>> pieces)
        {
            var sums = new double[3];
            foreach (var piece in pieces)
            {
                PolygonIntegrals.Accumulate(sums, piece.Item1, 1.0, Moments);
                foreach (var hole in piece.Item2)
                    PolygonIntegrals.Accumulate(sums, hole, -1.0, Moments);
            }
            double force = sums[0], sx = sums[1], sy = sums[2];
            if (force == 0.0 && sx == 0.0 && sy == 0.0)
                return;

            var area = new double[3];
            PolygonIntegrals.Accumulate(area, outline, 1.0, (x, y) => new[] { 1.0, x, y });
            double xc = area[1] / area[0], yc = area[2] / area[0];
            var second = new double[3];
            PolygonIntegrals.Accumulate(second, outline, 1.0, (x, y) => new[] { (x - xc) * (x - xc), (x - xc) * (y - yc), (y - yc) * (y - yc) });

            double a = force / area[0];
            double mx = sx - xc * force, my = sy - yc * force;
            double det = second[0] * second[2] - second[1] * second[1];
            double b = 0.0, c = 0.0;
            if (det > 1e-12 * (second[0] + second[2]) * (second[0] + second[2]))
            {
                b = (mx * second[2] - my * second[1]) / det;
                c = (my * second[0] - mx * second[1]) / det;
            }
            var corners = plate.Plate.CornerPoints.Select(p => a + b * (p.X - xc) + c * (p.Y - yc)).ToArray();
            // a force along Z at (x, y) has the moment y·F about X and -x·F about Y
            mPlateLoads.Add(new AreaPlateLoad(plate.ID, corners, force, sy, -sx));
        }

        /// <summary>
        /// The pressure at (x, y) and its first moments p·x and p·y.
        /// </summary>
        private double[] Moments(double x, double y)
        {
            double p = mP0 + mPx * x + mPy * y;
            return new[] { p, p * x, p * y };
        }
    }

    /// <summary>
    /// Integrals over plan polygons, for area loads and their generation.
    /// </summary>
    public static class PolygonIntegrals
    {
        /// <summary>
        /// Adds sign times the integrals of f over the polygon (whichever way its corners run):
        /// signed triangles fanned from its first corner, each by the rule of its side midpoints,
        /// which is exact for quadratics.
        /// </summary>
        public static void Accumulate(double[] sums, IPolygon3D polygon, double sign, Func<double, double, double[]> f)
        {
            var c = polygon.CornerPoints.ToList();
            var partAreas = new List<double>();
            var partValues = new List<double[]>();
            double total = 0.0;
            for (int i = 1; i + 1 < c.Count; i++)
            {
                IPoint3D p0 = c[0], p1 = c[i], p2 = c[i + 1];
                double area = 0.5 * ((p1.X - p0.X) * (p2.Y - p0.Y) - (p2.X - p0.X) * (p1.Y - p0.Y));
                var f01 = f((p0.X + p1.X) / 2, (p0.Y + p1.Y) / 2);
                var f12 = f((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2);
                var f20 = f((p2.X + p0.X) / 2, (p2.Y + p0.Y) / 2);
                partAreas.Add(area);
                partValues.Add(f01.Select((v, k) => (v + f12[k] + f20[k]) / 3.0).ToArray());
                total += area;
            }
            double orientation = total < 0.0 ? -sign : sign;
            for (int j = 0; j < partAreas.Count; j++)
                for (int k = 0; k < sums.Length; k++)
                    sums[k] += orientation * partAreas[j] * partValues[j][k];
        }
    }
}
