using System;
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Core.Geometry
{
    /// <summary>
    /// Union, intersection and difference of polygons in the XY plane, done by Clipper2. Each
    /// input outline counts as a solid whichever way its corners run. Results lie at the Z of the
    /// first input's first corner; pieces thinner than 1e-6 on average are dropped.
    /// </summary>
    public class Polygon3DClipper
    {
        public static readonly Polygon3DClipper Default = new Polygon3DClipper();

        // Coordinates are rounded to 1e-6.
        private const int Precision = 6;

        /// <summary>
        /// The union of the two: its outlines anticlockwise and any holes clockwise. With
        /// preserveCollinear, corners lying on a straight side are kept. False when nothing
        /// results.
        /// </summary>
        public bool Merge(Polygon3D first, Polygon3D second, out List<Polygon3D> result, bool preserveCollinear)
        {
            var clipper = new ClipperD(Precision) { PreserveCollinear = preserveCollinear };
            clipper.AddSubject(ToPaths(new[] { first, second }));
            var solution = new PathsD();
            clipper.Execute(ClipType.Union, FillRule.NonZero, solution);
            result = ToPolygons(solution, LevelOf(first));
            return result.Count > 0;
        }

        /// <summary>
        /// The pieces the two share, anticlockwise; false when they share no area.
        /// </summary>
        public bool Intersect(IPolygon3D first, IPolygon3D second, out List<Polygon3D> result)
        {
            var clipper = new ClipperD(Precision);
            clipper.AddSubject(ToPaths(new[] { first }));
            clipper.AddClip(ToPaths(new[] { second }));
            var solution = new PathsD();
            clipper.Execute(ClipType.Intersection, FillRule.NonZero, solution);
            result = ToPolygons(solution, LevelOf(first));
            return result.Count > 0;
        }

        /// <summary>
        /// The area of the subjects outside every hole, as outlines each with the holes inside
        /// it; an island within a hole is an outline of its own. Null if the clipping fails.
        /// </summary>
        public List<Tuple<Polygon3D, List<Polygon3D>>> Subtract(IEnumerable<IPolygon3D> subjects, IEnumerable<IPolygon3D> holes)
        {
            var clipper = new ClipperD(Precision);
            clipper.AddSubject(ToPaths(subjects));
            clipper.AddClip(ToPaths(holes));
            var tree = new PolyTreeD();
            if (!clipper.Execute(ClipType.Difference, FillRule.NonZero, tree))
            {
                return null;
            }
            var result = new List<Tuple<Polygon3D, List<Polygon3D>>>();
            CollectOutlines(tree, LevelOf(subjects.FirstOrDefault()), result);
            return result;
        }

        //----------------------------------------------------------------------------------------

        private static void CollectOutlines(PolyPathD parent, double z, List<Tuple<Polygon3D, List<Polygon3D>>> result)
        {
            for (int i = 0; i < parent.Count; i++)
            {
                var outline = parent[i];
                var pieces = ToPolygons(new PathsD { outline.Polygon }, z);
                var holes = new List<Polygon3D>();
                for (int j = 0; j < outline.Count; j++)
                {
                    holes.AddRange(ToPolygons(new PathsD { outline[j].Polygon }, z));
                    CollectOutlines(outline[j], z, result);
                }
                if (pieces.Count > 0)
                {
                    result.Add(Tuple.Create(pieces[0], holes));
                }
            }
        }

        private static PathsD ToPaths(IEnumerable<IPolygon3D> polygons)
        {
            var paths = new PathsD();
            foreach (var polygon in polygons)
            {
                var path = new PathD(polygon.CornerPoints.Select(p => new PointD(p.X, p.Y)));
                if (!Clipper.IsPositive(path))
                {
                    path.Reverse();
                }
                paths.Add(path);
            }
            return paths;
        }

        private static List<Polygon3D> ToPolygons(PathsD paths, double z)
        {
            return paths.Select(path => new Polygon3D(path.Select(p => new Point3D(p.x, p.y, z))))
                .Where(p => p.Area > IPoint3DExtensions.Tolerance * p.Perimeter).ToList();
        }

        private static double LevelOf(IPolygon3D polygon) => polygon?.CornerPoints.FirstOrDefault()?.Z ?? 0.0;
    }
}
